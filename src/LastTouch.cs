/*
 * Writes a per-frame touch readout to the attached GUIText. lastScreen is zeroed on any frame with
 * a touch before being incremented, so the idle text shows frames since the last touch, e.g. 1 on
 * the first frame without one.
 */
using UnityEngine;

public class LastTouch : MonoBehaviour {
	
	public static int lastTouch = 0;
	
	public static int lastScreen;
	
	// Update is called once per frame
	void Update () {
		if(Input.touches.Length > 0) {
			lastScreen = 0;
		}
		if(Input.touches.Length > 0) {
			string me = "Control " + lastTouch;
			me += "len: " + Input.touches.Length + "\n";
			for(int i = 0; i < Input.touches.Length; i++) {
				me += "" + i + ": " + Input.touches[i].fingerId + " " + Input.touches[i].position + " | " + Input.touches[i].deltaTime + " " + Input.touches[i].phase + "\n";
			}
			guiText.text = me;
		} else {
			guiText.text = "Control: " + lastTouch + "\nScreen: " + lastScreen;
		}
		lastScreen++;
		lastTouch++;
	}
}
