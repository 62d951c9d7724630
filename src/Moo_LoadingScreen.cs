using UnityEngine;

public class Moo_LoadingScreen : MooMenu
{
	private bool calledLoading = false;

	public static void show()
	{
		MooManager.show("moo_loadingscreen");
	}

	public override void didPopUp()
	{
		base.didPopUp();
		calledLoading = false;
	}

	/// <summary>
	/// The level loads only once the screen is fully up, so it is seen while loading.
	/// </summary>
	public override void safeUpdate()
	{
		if (!calledLoading)
		{
			calledLoading = true;
			LevelManager.continueLoading();
		}
	}
}
