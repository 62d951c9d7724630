/*
 * A dialog with either one OK button or a yes and no pair. A caller fills it through prepareOKBox
 * or prepareYesNoBox, which set both texts, show only the matching buttons and store the
 * callbacks; pressing a button closes the box and then calls the stored callback, if there is one.
 */
using UnityEngine;

public class Moo_MessageBox : MooMenu
{
	public delegate void okFunction();
	public delegate void noFunction();
	public delegate void yesFunction();

	public MooSubText titleText;
	public MooSubText bodyText;
	public GameObject okButton;
	public GameObject yesButton;
	public GameObject noButton;

	private okFunction onOK;
	private noFunction onNo;
	private yesFunction onYes;

	public static void show()
	{
		MooManager.show("moo_messagebox");
	}

	public void prepareOKBox(string title, string body, okFunction ok)
	{
		prepare(title, body, true);
		onOK = ok;
	}

	public void prepareYesNoBox(string title, string body, noFunction no, yesFunction yes)
	{
		prepare(title, body, false);
		onNo = no;
		onYes = yes;
	}

	private void prepare(string title, string body, bool isOKBox)
	{
		titleText.text = title;
		bodyText.text = body;
		okButton.SetActive(isOKBox);
		yesButton.SetActive(!isOKBox);
		noButton.SetActive(!isOKBox);
	}

	public override void safeUpdate()
	{
	}

	public override void buttonPressed(string inString)
	{
		if (inString == "ok")
		{
			// close runs first, so a callback acts only after the box is hidden, and a null
			// callback is never invoked.
			if (close(onOK))
			{
				onOK();
			}
		}
		else if (inString == "yes")
		{
			if (close(onYes))
			{
				onYes();
			}
		}
		else if (inString == "no")
		{
			if (close(onNo))
			{
				onNo();
			}
		}
		else
		{
			base.buttonPressed(inString);
		}
	}

	/// <summary>
	/// Hides the box, first going back to the menu it was opened from when there is no function to
	/// call; says whether the caller should call its function.
	/// </summary>
	private bool close(System.Delegate function)
	{
		if (function == null)
		{
			MooManager.self.showLastMenu();
		}
		MooManager.self.hideMenu(this);
		return function != null;
	}
}
