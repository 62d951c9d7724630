using UnityEngine;

/// <summary>
/// Stands in for the ad network. It shows no advert: it only remembers which banner the game
/// asked for and how many interstitials were requested, and logs each request with Debug.Log.
/// </summary>
public class AdHandler {
	
	/// <summary>Whether the ad network would show a banner; the menus hide the banner when false.</summary>
	public static bool willAdvertShow = true;
	
	/// <summary>The banner the game last asked for: "top", "bottom" or "none".</summary>
	public static string bannerState = "none";
	
	/// <summary>How many interstitials the game has asked for.</summary>
	public static int interstitialCount = 0;
	
	/// <summary>
	/// Takes the banner down. Called every 2.5 s during play, so it logs only when a banner was up.
	/// </summary>
	public static void hideAdvert() {
		if(bannerState != "none") {
			bannerState = "none";
			Debug.Log("AdHandler: hideAdvert");
		}
	}
	
	/// <summary>
	/// Records a banner at the top of the screen when top is true, else at the bottom, and logs
	/// every request.
	/// </summary>
	public static void showAdvert(bool top) {
		bannerState = top ? "top" : "bottom";
		Debug.Log("AdHandler: showAdvert " + bannerState);
	}
	
	/// <summary>Counts and logs an interstitial request; nothing is shown.</summary>
	public static void showInterstitial(bool flag) {
		interstitialCount++;
		Debug.Log("AdHandler: showInterstitial " + (flag ? "true" : "false") + " (#" + interstitialCount + ")");
	}
}
