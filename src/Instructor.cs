/*
 * Shows one hint at a time in a text panel, optionally with one flashing arrow, and clears it
 * after a fixed number of physics steps unless it is indefinite. setText and flash replace
 * whatever is shown. hideAll clears the text, arrow and flags and lifts the hint pause that
 * flashIndefinite starts. Timing runs in FixedUpdate, so durations count fixed steps, not rendered
 * frames.
 */
using UnityEngine;

public class Instructor : MonoBehaviour {
	
	public static Instructor self;
	
	public GUITexture backPanel;
	
	public Material mat_loop_enabled;
	public Material mat_loop_disabled;
	
	public MooSubText instructorText;
	
	private GameObject flashTarg;
	
	public GameObject arrow_accel_up;
	public GameObject arrow_yoke;
	public GameObject arrow_switch;
	public GameObject arrow_radar;
	public GameObject arrow_altitude_monitor;
	public GameObject arrow_accel_down;
	
	/// <summary>
	/// A hint lasts 200 fixed steps, and arrows blink with a 20-step period.
	/// </summary>
	private static int flashSpeed = 20;
	private static int textDuration = 200;
	
	private int frameCount;
	public int textCount = -1;
	public static bool isFlashing = false;
	/// <summary>
	/// True only during an indefinite flash; ControlHandler then ignores the extra brake.
	/// </summary>
	public static bool isBusy {
		get {
			return isFlashing && indefinite;
		}
	}
	
	private int fixedFrameCount;
	
	private static bool indefinite;
	
	private static string lastString = string.Empty;
	
	void Awake() {
		self = this;
	}
	
	// Use this for initialization
	void Start () {
		self = this;
	}
	
	// Update is called once per frame
	void Update () {
		frameCount++;
	}
	
	public void FixedUpdate() {
		if(textCount > -1) {
			if(flashTarg != null) {
				// The arrow is visible when the step count mod 20 is 11 to 19, so it is on for 9
				// of every 20 steps.
				bool onFrame = fixedFrameCount % flashSpeed > flashSpeed / 2;
				if(!flashTarg.activeSelf) {
					flashTarg.SetActive(true);
				}
				if(flashTarg.guiTexture && flashTarg.guiTexture.enabled != onFrame) {
					flashTarg.guiTexture.enabled = onFrame;
				}
			}
			// Indefinite hints never count down and stay until hidden.
			if(!indefinite)
				textCount--;
			if(textCount == -1) {
				hideAllInstruction();
			}
		}
		fixedFrameCount++;
	}
	
	public static void setText(string inString) {
		// Clearing first drops any previous arrow and indefinite state; during a crash the panel
		// then simply stays hidden.
		hideAllInstruction();
		if(Motorcycle_Controller.goodToGo) { // dont' show during crash
			lastString = inString;
			self.textCount = textDuration;
			self.instructorText.text = inString;
			self.instructorText.gameObject.SetActive(true);
			self.backPanel.gameObject.SetActive(true);
		}
	}
	
	public static void hideAll(bool topOnly = false) {
		// Resetting lastString lets the same hint be flashed again after it has been hidden.
		lastString = "...";
		indefinite = false;
		self.instructorText.text = string.Empty;
		self.instructorText.gameObject.SetActive(false);
		self.backPanel.gameObject.SetActive(false);
		if(self.flashTarg != null) {
			self.flashTarg.gameObject.SetActive(false);
			self.flashTarg = null;
		}
		isFlashing = false;
		Persistent.undoHintPause();
	}
	
	public static void hideAllInstruction() {
		hideAll(true);
	}
	
	public static void flashIndefinite(string inString, bool accelUpArrow = false, bool yokeArrow = false, bool switchArrow = false, bool radarArrow = false, bool altitude_monitor_arrow = false, bool accelDownArrow = false) {
		flash(inString, accelUpArrow, yokeArrow, switchArrow, radarArrow, altitude_monitor_arrow, accelDownArrow);
		if(!Motorcycle_Controller.goodToGo) return; // no hint, so no pause, during a crash
		// This must come after flash, because flash's setText clears indefinite through hideAll.
		indefinite = true;
		Persistent.doHintPause();
	}
	
	public static void flash(string inString, bool accelUpArrow = false, bool yokeArrow = false, bool switchArrow = false, bool radarArrow = false, bool altitude_monitor_arrow = false, bool accelDownArrow = false) {
		// Repeating the text already shown restarts neither the timer nor the arrows. If several
		// arrow flags are true, each flashArrow hides the previous target, so only the last one in
		// this order flashes. During a crash nothing is shown, not even an arrow.
		if(!Motorcycle_Controller.goodToGo) {
			hideAllInstruction();
			return;
		}
		if(inString != lastString) {
			setText(inString);
			flashArrow(null);
			if(accelUpArrow) {
				flashArrow(self.arrow_accel_up);
			}
			if(yokeArrow) {
				flashArrow(self.arrow_yoke);
			}
			if(switchArrow) {
				flashArrow(self.arrow_switch);
			}
			if(radarArrow) {
				flashArrow(self.arrow_radar);
			}
			if(altitude_monitor_arrow) {
				flashArrow(self.arrow_altitude_monitor);
			}
			if(accelDownArrow) {
				flashArrow(self.arrow_accel_down);
			}
		}
		isFlashing = true;
	}
	
	/// <summary>
	/// Only one arrow is tracked; passing null just hides the current one.
	/// </summary>
	public static void flashArrow(GameObject go) {
		if(self.flashTarg != null) {
			self.flashTarg.gameObject.SetActive(false);
		}
		self.flashTarg = go;
		if(go != null) {
			go.gameObject.SetActive(true);
		}
	}
}
