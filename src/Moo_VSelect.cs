using UnityEngine;

public class Moo_VSelect : MooMenu
{
	public static void show()
	{
		MooManager.show("moo_vselect");
	}

	public override void safeUpdate()
	{
	}

	/// <summary>
	/// "plane_N" picks plane N and loads the level the level select chose.
	/// </summary>
	public override void buttonPressed(string inString)
	{
		if (inString.IndexOf("plane_") == 0)
		{
			AirportManager.selectedAirplaneId = int.Parse(inString.Substring("plane_".Length));
			LevelManager.LoadLevel(LevelManager.levelCache);
		}
		else if (inString == "back")
		{
			Moo_LevelSelectSimple.show();
		}
		else
		{
			base.buttonPressed(inString);
		}
	}
}
