/*
 * The scene's always-present game component. It holds the level start and end points, the scene
 * references other scripts reach through self, and the game-wide settings. It opens the intro once
 * the menu manager is ready, ticks LevelManager every frame, shows timed toasts and runs the exit
 * screen that the Escape (Android back) key opens during a level.
 */
using UnityEngine;

public class Persistent : MonoBehaviour {
	
	public static Persistent self;
	
	public GameObject[] startPoints;
	public GameObject[] endPoints;
	public GameObject radar_quad;
	public Material[] skinSourceMaterials;
	public MooSubText toastText;
	
	public static bool analogue = true;
	public static bool disableIAS = false;
	public static bool disableHints = false;
	public static bool forceTutorial = false;
	public static bool testing = false;
	public static bool frustration = false;
	public static bool debugButtons = false;
	public static bool shownRateScreen = false;
	public static bool inBackScreen = false;
	public static bool inEditor = false;
	
	public const int CRASH_REASON_CRASH = 0;
	public const int CRASH_REASON_TOOCLOSE = 1;
	public const int CRAASH_REASON_OOB = 2;
	public static int crash_reason = CRASH_REASON_CRASH;
	
	public static bool isPausedForHint = false;
	
	/// <summary>
	/// Frames left before the toast clears itself; 1 clears it on the next frame.
	/// </summary>
	public static int toastTimer = 0;
	private const int toastDuration = 150;
	private static string toastString = string.Empty;
	
	private bool shownIntro = false;
	
	void Awake() {
		self = this;
		inEditor = Application.isEditor;
	}
	
	void Start() {
		ControlHandler.tilt_enabled = PlayerPrefs.GetInt("tilt_enabled", 1) == 1;
	}
	
	void Update() {
		if(!shownIntro && MooManager.self != null) {
			shownIntro = true;
			Moo_Intro.show();
		}
		LevelManager.tick();
		if(toastTimer > 0) {
			toastTimer--;
			if(toastTimer == 0) {
				setToastText(string.Empty);
			}
		}
	}
	
	public static bool isMobile() {
		return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
	}
	
	public static void doHintPause() {
		isPausedForHint = true;
	}
	
	public static void undoHintPause() {
		isPausedForHint = false;
	}
	
	public static void Toast(string inString) {
		setToastText(inString);
		toastTimer = toastDuration;
	}
	
	public static void ToastIfEmpty(string inString) {
		if(toastString == string.Empty) {
			Toast(inString);
		}
	}
	
	private static void setToastText(string inString) {
		toastString = inString;
		self.toastText.text = inString;
	}
	
	public static void checkEscapeKeyForExitScreen() {
		if(Input.GetKeyDown(KeyCode.Escape) && !inBackScreen) {
			Motorcycle_Controller.pause();
			inBackScreen = true;
			MooManager.self.messageBoxYesNo("Exit level?", "Leave this level and go back to the " + TT.blue("main menu") + "?", resumeLevel, leaveLevel);
		}
	}
	
	private static void resumeLevel() {
		Motorcycle_Controller.unpause();
		inBackScreen = false;
	}
	
	private static void leaveLevel() {
		Motorcycle_Controller.unpause();
		inBackScreen = false;
		Moo_Intro.show();
	}
}
