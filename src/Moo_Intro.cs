using UnityEngine;

public class Moo_Intro : MooMenu
{
	/// <summary>
	/// Coming here from a level leaves that level first.
	/// </summary>
	public static void show()
	{
		if (LevelManager.currentLevelID > -1)
		{
			LevelManager.ClearLevel();
		}
		MooManager.show("moo_intro");
	}

	public override void safeUpdate()
	{
	}

	public override void buttonPressed(string inString)
	{
		if (inString == "play")
		{
			Moo_LevelSelectSimple.show();
		}
		else
		{
			base.buttonPressed(inString);
		}
	}
}
