/*
 * The menu shown after a level is passed: "next", "retry" and "menu" go through LevelManager or
 * level select, and any other string goes to MooMenu.
 */
using UnityEngine;

public class Moo_LevelPassed : MooMenu
{
	public static void show()
	{
		MooManager.show("moo_levelpassed");
	}

	public override void safeUpdate()
	{
	}

	public override void buttonPressed(string inString)
	{
		if (inString == "next")
		{
			LevelManager.doNextLevelAndInvokeRateScreen();
		}
		else if (inString == "retry")
		{
			LevelManager.restartLevel();
		}
		else if (inString == "menu")
		{
			Moo_LevelSelectSimple.show();
		}
		else
		{
			base.buttonPressed(inString);
		}
	}
}
