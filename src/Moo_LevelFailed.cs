using UnityEngine;

public class Moo_LevelFailed : MooMenu
{
	public MooSubText reasonText;

	public static void show()
	{
		MooManager.show("moo_levelfailed");
	}

	/// <summary>
	/// Says why the level failed, then puts the reason back to a plain crash for next time.
	/// </summary>
	public override void popUp()
	{
		base.popUp();
		if (Persistent.crash_reason == Persistent.CRAASH_REASON_OOB)
		{
			reasonText.text = "You flew " + TT.red("out of bounds") + "!";
		}
		else
		{
			reasonText.text = "You " + TT.red("crashed") + "!";
		}
		Persistent.crash_reason = Persistent.CRASH_REASON_CRASH;
	}

	public override void safeUpdate()
	{
	}

	public override void buttonPressed(string inString)
	{
		if (inString == "retry")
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
