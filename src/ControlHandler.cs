/*
 * Turns touch boxes, keyboard keys and axes, two on-screen sticks and device tilt into static
 * per-frame input flags and 0..1 amounts that other scripts read. It also drives the gear, tilt
 * and camera toggle buttons. Update clears every flag, then applies the sources in a fixed order
 * so later ones can override earlier ones, ending with the extra brake, which beats the throttle
 * stick. The one instance registers itself as self in Start, and the static show, hide and set
 * methods reach the scene buttons through it, doing nothing before then. Menu and debug actions
 * arrive as strings through buttonPressed.
 */
using UnityEngine;

public class ControlHandler : MonoBehaviour {
	
	public static ControlHandler self;
	
	// touches
	public static bool upDown;
	public static bool downDown;
	public static bool leftDown;
	public static bool rightDown;
	public static bool throttleDown;
	public static bool brakeDown;
	/// <summary>
	/// specialBrake is true while a finger holds btnOtherBrake; the last* values are that flag and
	/// the bike's onGround from the previous frame, kept to detect changes.
	/// </summary>
	private static bool specialBrake;
	private static bool lastSpecialBrake;
	private static bool lastOnGround;
	
	/// <summary>
	/// Amounts run from 0 to 1: buttons and keys give exactly 1, sticks and tilt give the absolute
	/// axis value, and the sign lives in the matching direction flag.
	/// </summary>
	public static float vertAmount;
	public static float horzAmount;
	public static float throttleAmount;
	
	public GUITexture btnUp;
	public GUITexture btnDown;
	public GUITexture btnLeft;
	public GUITexture btnRight;
	public GUITexture btnThrottle;
	public GUITexture btnBrake;
	
	public MooButton btnExit;
	public MooButton btnRestart;
	
	public MooJoystick joystick;
	public MooJoystick throttleStick;
	
	/// <summary>
	/// Static and incremented once per Update; it is never reset here.
	/// </summary>
	public static int frameCount;
	
	/// <summary>
	/// Extra brake button, shown in analogue mode on water or on ground, and the overlay that
	/// lights while it is held on ground.
	/// </summary>
	public MooClick btnOtherBrake;
	public GameObject btnOtherOver;
	
	/// <summary>
	/// indicator_on is visible in forward gear and indicator_off in reverse; clicking whichever is
	/// visible flips the gear.
	/// </summary>
	public MooClick indicator_off;
	public MooClick indicator_on;
	
	/// <summary>
	/// tilt_on is visible while tilt steering is enabled, tilt_off otherwise.
	/// </summary>
	public MooClick tilt_on;
	public MooClick tilt_off;
	
	public MooClick camButton;
	public MooSubText camText;
	/// <summary>
	/// 0 is the chase camera and 1 the fixed camera; being static, the mode outlives any one
	/// instance.
	/// </summary>
	private static int camIndex = 0;
	
	public static bool gear_forwards = true;
	/// <summary>
	/// Defaults to on; setTilt writes every change to the tilt_enabled pref.
	/// </summary>
	public static bool tilt_enabled = true;
	
	// Use this for initialization
	void Start () {
		self = this;
	}
	
	/// <summary>
	/// Hides the driving inputs and toggles but, unlike hideControls, leaves exit, restart and any
	/// instruction text visible.
	/// </summary>
	public static void hideBottomControls() {
		if(self != null) {
			self.btnUp.gameObject.SetActive(false);
			self.btnDown.gameObject.SetActive(false);
			self.btnLeft.gameObject.SetActive(false);
			self.btnRight.gameObject.SetActive(false);
			self.btnThrottle.gameObject.SetActive(false);
			self.btnBrake.gameObject.SetActive(false);
			self.joystick.gameObject.SetActive(false);
			self.throttleStick.gameObject.SetActive(false);
			self.indicator_off.gameObject.SetActive(false);
			self.indicator_on.gameObject.SetActive(false);
			self.tilt_on.gameObject.SetActive(false);
			self.tilt_off.gameObject.SetActive(false);
			self.camButton.gameObject.SetActive(false);
			self.btnOtherBrake.gameObject.SetActive(false);
			self.btnOtherOver.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Hides every control including exit and restart, then clears the instruction panel.
	/// </summary>
	public static void hideControls() {
		if(self != null) {
			self.btnUp.gameObject.SetActive(false);
			self.btnDown.gameObject.SetActive(false);
			self.btnLeft.gameObject.SetActive(false);
			self.btnRight.gameObject.SetActive(false);
			self.btnThrottle.gameObject.SetActive(false);
			self.btnBrake.gameObject.SetActive(false);
			self.joystick.gameObject.SetActive(false);
			self.throttleStick.gameObject.SetActive(false);
			self.btnExit.gameObject.SetActive(false);
			self.btnRestart.gameObject.SetActive(false);
			self.indicator_off.gameObject.SetActive(false);
			self.indicator_on.gameObject.SetActive(false);
			self.tilt_on.gameObject.SetActive(false);
			self.tilt_off.gameObject.SetActive(false);
			self.camButton.gameObject.SetActive(false);
			self.btnOtherBrake.gameObject.SetActive(false);
			self.btnOtherOver.gameObject.SetActive(false);
			
			Instructor.hideAll();
		}
	}
	
	/// <summary>
	/// Analogue mode shows the two sticks and shows the extra brake only on water; touch mode shows
	/// the six boxes. Gear is always reset to forward, and the stored tilt state is reapplied,
	/// which can also show a tilt hint.
	/// </summary>
	public static void showControls() {
		if(self != null) {
			if(Persistent.analogue) {
				self.joystick.gameObject.SetActive(true);
				self.throttleStick.gameObject.SetActive(true);
				self.btnOtherBrake.gameObject.SetActive(Motorcycle_Controller.self.onWater);
				self.btnOtherOver.gameObject.SetActive(false);
			} else {
				self.btnUp.gameObject.SetActive(true);
				self.btnDown.gameObject.SetActive(true);
				self.btnLeft.gameObject.SetActive(true);
				self.btnRight.gameObject.SetActive(true);
				self.btnThrottle.gameObject.SetActive(true);
				self.btnBrake.gameObject.SetActive(true);
			}
			self.btnExit.gameObject.SetActive(true);
			self.btnRestart.gameObject.SetActive(true);
			self.camButton.gameObject.SetActive(true);
			
			setForward(true);
			setTilt(tilt_enabled);
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		// Everything starts false each frame, so a flag stays set only if some source sets it
		// again; nothing latches between frames.
		upDown = false;
		downDown = false;
		leftDown = false;
		rightDown = false;
		throttleDown = false;
		brakeDown = false;
		vertAmount = 0f;
		horzAmount = 0f;
		throttleAmount = 0f;
		specialBrake = false;
		
		// Input is read only during play with a bike present; otherwise all flags stay false,
		// though the toggle buttons below still respond.
		if(LevelManager.playing && Motorcycle_Controller.self != null) {
			if(!Persistent.analogue) {
				
				// Each touch is tested against all six boxes, so several fingers can press
				// different boxes at once.
				foreach (Touch touch in Input.touches) 
				{
				
					// Boxes
					if(btnUp.HitTest(touch.position)) {
						upDown = true;
					}
					if(btnDown.HitTest(touch.position)) {
						downDown = true;
					}
					if(btnLeft.HitTest(touch.position)) {
						leftDown = true;
					}
					if(btnRight.HitTest(touch.position)) {
						rightDown = true;
					}
					if(btnThrottle.HitTest(touch.position)) {
						throttleDown = true;
					}
					if(btnBrake.HitTest(touch.position)) {
						brakeDown = true;
					}
				}
				
			}
			
			// Keyboard
			if(Input.GetKeyDown(KeyCode.UpArrow) || Input.GetAxisRaw("Vertical") > 0f) {
				// GetKeyDown is true only on the press frame; the raw axis test keeps the flag set
				// while the key is held.
				upDown = true;
			}
			if(Input.GetKeyDown(KeyCode.DownArrow) || Input.GetAxisRaw("Vertical") < 0f) {
				downDown = true;
			}
			if(Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetAxisRaw("Horizontal") < 0f) {
				leftDown = true;
			}
			if(Input.GetKeyDown(KeyCode.RightArrow) || Input.GetAxisRaw("Horizontal") > 0f) {
				rightDown = true;
			}
			
			// While Instructor.isBusy, a finger on the extra brake is ignored.
			if(btnOtherBrake.anyFingersOver() && !Instructor.isBusy) {
				brakeDown = true;
				specialBrake = true;
			}
			
			// extra control for throttle
			if(Input.GetButton("Jump")) {
				throttleDown = true;
				if(!Persistent.isMobile()) {
					throttleStick.pushup(false);
				}
			}
			
			// extra controls for brake
			if(!Persistent.isMobile() && Input.GetButton("Fire2")) {
				brakeDown = true;
				throttleStick.reset();
			}
		
		
			// set x and y amounts
			if(upDown || downDown) {
				vertAmount = 1f;
			}
			if(leftDown || rightDown) {
				horzAmount = 1f;
			}
			// Throttle and brake share throttleAmount, so holding either gives 1.
			if(throttleDown) {
				throttleAmount = 1f;
			}
			if(brakeDown) {
				throttleAmount = 1f;
			}
			if(Persistent.analogue) {
				// Stick values within ±0.14 of centre are ignored. Example: x = -0.5 sets leftDown
				// and horzAmount 0.5, while x = 0.1 leaves any keyboard value in place.
				float deadCheck = 0.14f;
				if(joystick.pos.x < -deadCheck) {
					leftDown = true;
				}
				if(joystick.pos.x > deadCheck) {
					rightDown = true;
				}
				if(joystick.pos.y < -deadCheck) {
					downDown = true;
				}
				if(joystick.pos.y > deadCheck) {
					upDown = true;
				}
				if(joystick.pos.x < -deadCheck) {
					horzAmount = Mathf.Abs(joystick.pos.x);
				}
				if(joystick.pos.x > deadCheck) {
					horzAmount = Mathf.Abs(joystick.pos.x);
				}
				if(joystick.pos.y < -deadCheck) {
					vertAmount = Mathf.Abs(joystick.pos.y);
				}
				if(joystick.pos.y > deadCheck) {
					vertAmount = Mathf.Abs(joystick.pos.y);
				}
				
				// Tilt has no dead zone, so any nonzero reading sets a direction. It runs after
				// the stick, so with both active tilt's magnitude replaces the stick's, and
				// opposite flags such as leftDown and rightDown can both end up true.
				float deadCheckY = 0f;
				float deadCheckX = 0f;
				
				// tilt input
				if(tilt_enabled) {
					if(TiltQuat.self.xPos < -deadCheckX) {
						leftDown = true;
					}
					if(TiltQuat.self.xPos > deadCheckX) {
						rightDown = true;
					}
					if(TiltQuat.self.yPos < -deadCheckY) {
						downDown = true;
					}
					if(TiltQuat.self.yPos > deadCheckY) {
						upDown = true;
					}
					if(TiltQuat.self.xPos < -deadCheckX)
					{
						horzAmount = Mathf.Abs(TiltQuat.self.xPos);
					}
					if(TiltQuat.self.xPos > deadCheckX) {
						horzAmount = Mathf.Abs(TiltQuat.self.xPos);
					}
					if(TiltQuat.self.yPos < -deadCheckY) {
						vertAmount = Mathf.Abs(TiltQuat.self.yPos);
					}
					if(TiltQuat.self.yPos > deadCheckY) {
						vertAmount = Mathf.Abs(TiltQuat.self.yPos);
					}
				}
				
				if(Motorcycle_Controller.self != null) {
					// Visibility is recomputed only when the hold state changes, or when the bike
					// lands or leaves the ground off water, not every frame. On ground the button
					// shows and its overlay lights while held; in the air both hide.
					if(lastSpecialBrake != specialBrake || (Motorcycle_Controller.self.onGround != lastOnGround && !Motorcycle_Controller.self.onWater)) {
						self.btnOtherOver.gameObject.SetActive(specialBrake && Motorcycle_Controller.self.onGround);
						self.btnOtherBrake.gameObject.SetActive(Motorcycle_Controller.self.onGround);
					}
				}
				
				// Stick positions at or below -0.84 count as released; above that the stick drives
				// throttle in forward gear or brake in reverse, with strength from
				// getThrottleAmount.
				double releasePoint = -0.84;
				if(throttleStick.pos.y > releasePoint) {
						if(gear_forwards) {
							throttleDown = true;
						}
						if(!gear_forwards) {
							brakeDown = true;
						}
						throttleAmount = getThrottleAmount();
				}
				// The extra brake overrides the stick: full brake and no throttle. The click sound
				// plays only on the first frame of a hold, found by comparing with last frame's
				// state.
				if(specialBrake) {
					if(!lastSpecialBrake) {
						SoundHandler.playClip(SoundHandler.self.clip_typewriter, true, 1f);
					}
					brakeDown = true;
					throttleDown = false;
					throttleAmount = 1f;
				}
			}
		}
		
		// The click sound plays on any indicator click, but the gear flips only when
		// safeToChangeGears passes and the bike is on the ground; a click in the air shows a hint
		// instead.
		if(indicator_off != null && indicator_on != null) {
			if(indicator_on.clicked() || indicator_off.clicked()) {
				SoundHandler.playClip(SoundHandler.self.clip_typewriter, true, 1f);
				
				if(safeToChangeGears()) {
					if(grounded()) {
						gear_forwards = !gear_forwards;
						setForward(gear_forwards);
					} else {
						Instructor.setText("Must be on land!");
					}
				} else {
					print("not safe to change gears");
				}
			}
		}
		if(tilt_on != null && tilt_off != null) {
			if(tilt_on.clicked() || tilt_off.clicked()) {
				SoundHandler.playClip(SoundHandler.self.clip_typewriter, true, 1f);
				setTilt(!tilt_enabled);
			}
		}
		// Cycles chase, fixed, chase through the modulo in setCamText.
		if(camButton.clicked()) {
			setCamText(camIndex + 1);
		}
		
		// auto reset to "forward" if you climb into the air
		if(LevelManager.currentLevelID > 0 && Motorcycle_Controller.goodToGo && Motorcycle_Controller.self && !Motorcycle_Controller.self.onGround) {
			setForward(true);
		}
		
		frameCount++;
		
		// Stores this frame's states for the change checks above; with no bike, onGround counts as
		// true.
		lastSpecialBrake = specialBrake;
		if(Motorcycle_Controller.self != null) {
			lastOnGround = Motorcycle_Controller.self.onGround;
		} else {
			lastOnGround = true;
		}
	}
	
	/// <summary>
	/// The index wraps with % 2, so 2 becomes 0. The first ever switch to fixed sets the camClicked
	/// pref and shows a one-time toast.
	/// </summary>
	private void setCamText(int inIndex = 0) {
		camIndex = inIndex % 2;
		if(camIndex == 0) {
			CameraFollow2D.doFixedCam = false;
			camText.text = "Camera:\nChase";
		} else if(camIndex == 1) {
			CameraFollow2D.doFixedCam = true;
			camText.text = "Camera:\nFixed";
			if(PlayerPrefs.GetInt("camClicked", 0) == 0) {
				PlayerPrefs.SetInt("camClicked", 1);
				Persistent.Toast("Fixed cam activated!");
			}
		}
		CameraFollow2D.instantUpdate();
	}
	
	/// <summary>
	/// Dispatches menu command strings. The native, wake-lock, restart and exit commands are
	/// ignored while the game is paused for a hint; finish, more-games and debug commands always
	/// run.
	/// </summary>
	public static void buttonPressed(string inString) {
		if(!Persistent.isPausedForHint) {
			if(inString == "global_simclicktop") {
				NativeTools.goNative("simclicktop");
				NativeTools.simClick();
			}
			
			if(inString == "global_simclickbottom") {
				NativeTools.goNative("simclickbottom");
				NativeTools.simClick();
			}
			
			if(inString == "global_setwakelock") {
				NativeTools.goNative("going native - setwakelock");
				NativeTools.setWakeLock();
			}
			
			if(inString == "global_clearwakelock") {
				NativeTools.goNative("going native - clearwakelock");
				NativeTools.clearWakeLock();
			}
			
			if(inString == "global_restart") {
				LevelManager.restartLevel();
			}
			if(inString == "global_exit") {
				Moo_Intro.show();
			}
		}
		
		if(inString == "global_finish") {
			// Puts the bike 5 units along the end point's up axis plus 1 unit of world height and
			// faces it opposite that axis. It then sets the level state to flight and clears hints.
			Motorcycle_Controller.self.transform.position = AirportManager.currentEndPoint.transform.position + AirportManager.currentEndPoint.transform.up * 5f + new Vector3(0f, 1f, 0f);
			Motorcycle_Controller.self.transform.forward = AirportManager.currentEndPoint.transform.up * -1f;
			LevelScript.state = LevelScript.STATE_FLIGHT;
			Instructor.hideAllInstruction();
		}
		
		
		if(inString == "global_moregames") {
			GoogleAnalytics.LogEvent("More Games Pushed. Gameplays:" + LevelManager.numPlays);
			Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
		}
		
		if(inString == "global_debug_3") {
			// Removes the named object immediately if it exists in the scene.
			GameObject go = GameObject.Find("GoogleIABEventListener");
			if(go != null) {
				GameObject.DestroyImmediate(go);
			}
			
		}
	}
	
	/// <summary>
	/// Clears the same flags Update clears and resets both sticks, so no input carries over; self
	/// must already be set.
	/// </summary>
	public static void resetJoysticks() {
		if(self.throttleStick != null) {
			self.throttleStick.reset();
		}
		if(self.joystick != null) {
			self.joystick.reset();
		}
		throttleAmount = 0f;
		horzAmount = 0f;
		vertAmount = 0f;
		throttleDown = false;
		brakeDown = false;
		upDown = false;
		downDown = false;
		leftDown = false;
		rightDown = false;
		specialBrake = false;
	}
	
	/// <summary>
	/// Maps stick y from -1..1 to 0..1 as (y + 1) / 2: y = -0.84 gives 0.08, y = 0.5 gives 0.75.
	/// Abs keeps a y below -1 from giving a negative amount.
	/// </summary>
	public static float getThrottleAmount() {
		float newThrottle = self.throttleStick.pos.y;
		newThrottle += 1;
		newThrottle *= 0.5f;
		newThrottle = Mathf.Abs(newThrottle);
		return newThrottle;
	}
	
	public static void clearMe() {
		if(self != null) {
			hideControls();
		}
	}
	
	/// <summary>
	/// Reapplies forward gear, the stored tilt state and the current camera mode to the toggle
	/// buttons.
	/// </summary>
	public static void update_switches() {
		if(self != null) {
			setForward(true);
			setTilt(tilt_enabled);
			self.setCamText(camIndex);
		}
	}
	
	/// <summary>
	/// Sets the gear and shows the matching indicator; with no instance, even the gear flag is left
	/// unchanged.
	/// </summary>
	public static void setForward(bool isForward = true) {
		if(self != null) {
			gear_forwards = isForward;
			self.indicator_on.gameObject.SetActive(isForward);
			self.indicator_off.gameObject.SetActive(!isForward);
		}
	}
	
	/// <summary>
	/// Saves the choice and swaps the visible tilt button. Only when no instruction text is
	/// counting down does it also show and log the new mode. Every call keeps the screen from
	/// sleeping through Unity's settings and the native wake lock.
	/// </summary>
	public static void setTilt(bool isTilt = true) {
		if(self != null) {
			tilt_enabled = isTilt;
			PlayerPrefs.SetInt("tilt_enabled", isTilt ? 1 : 0);
			PlayerPrefs.Save();
			self.tilt_on.gameObject.SetActive(isTilt);
			self.tilt_off.gameObject.SetActive(!isTilt);
			if(Instructor.self != null && Instructor.self.textCount == -1) {
				if(isTilt) {
					Instructor.setText("Tilt Controls " + TT.blue("Enabled"));
					GoogleAnalytics.LogEvent("Controls: Tilt");
				} else {
					Instructor.setText("Tilt Controls " + TT.red("Disabled"));
					GoogleAnalytics.LogEvent("Controls: Touch");
				}
			}
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
			iPhoneSettings.screenCanDarken = false;
			NativeTools.setWakeLock();
		}
	}
	
	/// <summary>
	/// Gear changes need a level ID of 0 or more and the bike's goodToGo flag; grounded adds the
	/// on-ground check and returns false whenever these fail.
	/// </summary>
	private static bool safeToChangeGears() {
		return LevelManager.currentLevelID > -1 && Motorcycle_Controller.goodToGo;
	}
	
	private static bool grounded() {
		if(safeToChangeGears()) {
			return Motorcycle_Controller.self.onGround;
		}
		return false;
	}
}
