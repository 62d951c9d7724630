using UnityEngine;

public class Moo_LevelSelectSimple : MooMenu
{
	/// <summary>
	/// The scene's one level button: it becomes level 0, and copies of it fill a grid for the rest,
	/// buttonsPerRow to a row, left to right and then downwards.
	/// </summary>
	public MooLevelButton levelButton;
	public Vector2 buttonSpacing = new Vector2(1.2f, 1f);

	private const int buttonsPerRow = 4;

	public static void show()
	{
		MooManager.show("moo_levelselectsimple");
	}

	public override void safeStart()
	{
		Vector3 origin = levelButton.transform.localPosition;
		for (int id = 0; id < Persistent.self.startPoints.Length; id++)
		{
			MooLevelButton button = levelButton;
			if (id > 0)
			{
				button = (MooLevelButton)Instantiate(levelButton);
				button.transform.parent = transform;
				button.transform.localRotation = levelButton.transform.localRotation;
				button.transform.localScale = levelButton.transform.localScale;
			}
			button.transform.localPosition = origin + new Vector3((id % buttonsPerRow) * buttonSpacing.x, -(id / buttonsPerRow) * buttonSpacing.y, 0f);
			button.name = "level_" + id;
			button.myID = id;
		}
	}

	public override void safeUpdate()
	{
	}

	public override void buttonPressed(string inString)
	{
		if (inString == "back")
		{
			Moo_Intro.show();
		}
		else
		{
			base.buttonPressed(inString);
		}
	}
}
