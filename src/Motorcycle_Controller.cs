/*
 * Runs one player-controlled aircraft through a level and holds the run's game state in static
 * fields that other classes read and set. A crash and a finish arrive through setCrashed and
 * setFinished, and the goodToGo check combines those flags with LevelManager.playing to decide
 * whether input and warnings apply. Start places and freezes the body. Update registers the load
 * once, promotes a reported crash and offers a restart. FixedUpdate unfreezes the body, runs the
 * no-fly countdown and the HUD text, then calls dampenPlane and doRotations. doRotations computes
 * the engine, control torques, auto-levelling, lift, ground and water detection, landing checks,
 * gear animation and low-altitude warnings. The static self points at the last instance that
 * finished Start, and pause, unpause and getFixedFrameCount act through it.
 */
using UnityEngine;

public class Motorcycle_Controller : MonoBehaviour {
	////////////////////////////////////////////////////////////
	public static float[] timeArray = new float[] {70, 85, 90, 140, 150, 110, 50, 50, 210, 160, 60, 140, 50, 50, 100, 80, 80, 100, 140, 110, 500, 500, 500, 500, 500, 500, 500, 500, 500, 500}; // Individual level times
	public static float timeAllowed = 120; // Time allotted for stage (DEPICTATED)
	public static float timeLeft = 120; // Time left for stage (DEPICTATED)

	public static float bikePos = 0; // Position of bike in-level

	public static bool isControllable = true; // Is the bike controllable

	public static float forwardSpeed = 0; // Forward speed of bike, updated by Motorcycle_Controller
	/// <summary>
	/// setCrashed raises crash at any time, and Update later copies it into crashed while removing
	/// control. The pair therefore separates a crash that has just been reported from one that has
	/// already been handled.
	/// </summary>
	private static bool crash = false; // Did bike crash (set false on inital crash)
	private static bool crashed = false; // Was bike in crash status (set false on inital crash)
	private static bool finished = false; // Is bike in complete status (intitial to disable level timer)
	private static bool doingTimeout = false; // Is bike in death timeout status
	/// <summary>
	/// A value of -1 means idle. FixedUpdate counts it down by one per step and calls
	/// LevelManager.LevelComplete on the step it goes from 0 to -1.
	/// </summary>
	private static int timeoutCount = -1; // Timer for timeoutCountdown
	public static float altitude = 0; // Altitude of bike, updated by Motorcycle_Controller


	////////////////////////////////////////////////////////////
	private static void resetGameFlags() {
		// These are statics, so they outlive the scene; Start calls this so that values from the
		// previous run do not carry into the next one.
		crash = false;
		crashed = false;
		finished = false;
		doingTimeout = false;
		timeoutCount = -1;
	}
	////////////////////////////////////////////////////////////
	public static bool goodToGo {
		get {
			// hasCrashed is already true before Update promotes crash, so input stops counting on
			// the very step a crash is reported.
			return (isControllable && !hasFinished && !hasCrashed && !doingTimeout && LevelManager.playing);
		}
	}
	
	public bool isGoodToGo() {
		return goodToGo;
	}
	////////////////////////////////////////////////////////////
	public static void setCrashed() {
		// Only sets the flag; control is switched off on the next Update, not here.
		crash = true;
	}
	public static void setFinished() {
		// Once finished, doRotations ignores the controls and drives the engine to full in the air
		// and to zero on the ground.
		finished = true;
		isControllable = false;
	}
	////////////////////////////////////////////////////////////
	public static bool hasFinished {
		get {
			return finished;
		}
	}
	////////////////////////////////////////////////////////////
	public static bool hasCrashed {
		get {
			return ( crash || crashed );
		}
	}
	////////////////////////////////////////////////////////////
	public static bool isDoingTimeout {
		get {
			return doingTimeout;
		}
	}
	////////////////////////////////////////////////////////////
	[HideInInspector]
	public bool						locked=true;
	/// <summary>
	/// A value of -1 means outside the zone. Entering the zone sets it to 10, and it drops by one
	/// on each fixed frame that is a multiple of 100. Starting from 10, that gives 11 warnings,
	/// with even values toasting "Turn back!" and odd values toasting "Low Cabin Pressure!", before
	/// the crash at -1.
	/// </summary>
	private int 					noFlyTimer=-1;
	
	/// <summary>
	/// Degrees of pitch and roll that full stick deflection aims for.
	/// </summary>
	private float					pitchMax=14;
	private float					rollMax=8;
	
	/// <summary>
	/// A value of -1 means idle. Once set to 51, it counts down each step, toasting and playing the
	/// stall clip at 50, 30 and 10, and clearing the toast and stopping the clip at 40, 20 and 0.
	/// </summary>
	private int 					low_alt_timer=-1;
	
	///////////////////////////////////////
	public void inNoFlyZone() {
		// The countdown is armed only while play is live, so a zone entered after a crash or
		// finish has no effect.
		if (isGoodToGo()) {
			noFlyTimer=10;
		}
	}
	
	public void outNoFlyZone() {
		if (isGoodToGo()) {
			noFlyTimer=-1;
			Persistent.Toast("Safe Zone");
		}
	}
	////////////////////////////////////////////////////////////
	void Start () {
		// A fake copy only shows the model: its body is kinematic, and Update and FixedUpdate also
		// return early for it.
		if (isFake) {
			lagRotator=false;
			body.isKinematic=true;
			return;
		}
		resetGameFlags();
		setSkin(AirportManager.selectedAirplaneId);

		if (AirportManager.currentStartPoint != null) {
			transform.parent.transform.position = AirportManager.currentStartPoint.transform.position;
			transform.parent.transform.rotation = AirportManager.currentStartPoint.transform.rotation;
			// A start point higher than 12 begins airborne with the engine already at full.
			// skyStart then holds the throttle stick at full for the first five fixed steps, so
			// the airborne engine target does not collapse.
			if (AirportManager.currentStartPoint.transform.position.y > 12) {
				engineTarg = 1.0f;
				enginePercent = 1.0f;
				skyStart = true;
				Debug.Log ("skystart");
			}
		}
		
		// The water source exists only when SoundHandler.self is present, which is why pause and
		// unpause test it before use.
		if (SoundHandler.self != null) {
			waterSource = gameObject.AddComponent<AudioSource>();
			waterSource.rolloffMode = AudioRolloffMode.Linear;
			waterSource.playOnAwake=false;
			waterSource.clip = SoundHandler.self.clip_water_external;
		}
		
		bikePos = 0;
		// With no level selected, the whole parent rig is destroyed and the rest of Start,
		// including setting self, is skipped.
		if (!(LevelManager.has_selected_one_level)) {
			Destroy(this.gameObject.transform.parent.gameObject);
			return;
		}
		// The body stays frozen until FixedUpdate sees locked set, control off and at least two
		// Update frames counted.
		body.constraints = RigidbodyConstraints.FreezeAll;

		Input.multiTouchEnabled = true;
		crash = false;
		crashed = false;
		isControllable = false;
		locked=true;

		CameraFollow2D.self.camPosFixed = camPosFixed.transform;
		
		CameraFollow2D.self.camLookTarget = body.transform;
		CameraFollow2D.self.camPosTarget = camTargPos;
		CameraFollow2D.instantUpdate();
		
		audioSource = body.GetComponent<AudioSource>();

		// Assigned last, so pause, unpause and getFixedFrameCount see only a fully started
		// instance.
		self = this;
	}

	////////////////////////////////////////////////////////////
	void Update() {
		if (isFake) return;

		// The first Update only reports the load to LevelManager; crash handling and engine sound
		// start on the second frame.
		if (!didRegister) {
			didRegister = true;
			LevelManager.RegisterBikeDidLoad();
			return;
		}
		// Counts Update frames since the crash was handled, and falls back to 0 whenever there is
		// no crash.
		if (crashed) {
			crashCounter++;
		} else {
			crashCounter=0;
		}
		if (LevelManager.playing && !LevelManager.loading) {
			Persistent.checkEscapeKeyForExitScreen();
		}
		// More than 30 frames after a crash, a restart needs every touch released once, which
		// latches the flag, and then throttle held down. A finger kept down through the crash
		// therefore does not restart the level at once.
		if (crashCounter > 30) {
			
			if (Input.touchCount == 0) {
				had_a_small_period_where_nothing_was_getting_touched=true;
			}
			if (had_a_small_period_where_nothing_was_getting_touched) {
				bool restart=false;
				if (ControlHandler.throttleDown) {
					restart=true;
				}
				if (restart) {
					LevelManager.restartLevel();
				}
			}
		}
		
		// Runs once per crash: the camera stops tracking the body, an analytics event is logged
		// and control is removed.
		if (isControllable && crash && !crashed) {
			CameraFollow2D.self.camLookTarget = null;
			GoogleAnalytics.LogEvent("Crash on level: " + LevelManager.currentLevelID);
			
			isControllable = false;
			crashed = true;
		}
		
		// Engine sound pitch eases a tenth of the way toward the engine level each frame, and
		// toward 0 when play is not live. pitch itself falls by 2 per second to its floor of 0.5.
		// For example, with enginePercent at 0.8 the audio pitch settles near 0.5 + 0.8 = 1.3.
		if (!goodToGo) {
			pitchTarg=0;
		} else if (onGround) {
			pitchTarg = enginePercent;
		} else {
			pitchTarg = enginePercent;
		}
		pitchPercent += (pitchTarg-pitchPercent)/10;
		pitch = Mathf.Clamp(pitch-(Time.deltaTime*2),0.5f,1.8f);
		audioSource.pitch = pitch + pitchPercent;
		// Counts Update frames; FixedUpdate uses it both for the unlock gate and for the 10-frame
		// HUD refresh.
		frameCount++;
	}
	
	private bool didRegister=false;
	
	////////////////////////////////////////////////////////////
	private int											crashCounter=0;
	private int 										frameCount=0;
	private bool 										had_a_small_period_where_nothing_was_getting_touched=false;
	/// <summary>
	/// While set, FixedUpdate skips all unlocking, HUD and flight control.
	/// </summary>
	private bool 										paused = false;

	public static void pause() {
		// A timeScale of 0 stops Unity from running FixedUpdate. unpause restores volume to
		// exactly 1, whatever it was before pausing.
		Time.timeScale=0;
		if (self!=null) {
			self.paused=true;
			self.audioSource.volume = 0;
			if (self.waterSource) {
				self.waterSource.volume =0;
			}
		}
	}
	public static void unpause() {
		Time.timeScale=1;
		if (self!=null) {
			self.paused=false;
			self.audioSource.volume = 1;
			if (self.waterSource) {
				self.waterSource.volume = 1;
			}
		}
	}
	
	public static int getFixedFrameCount() {
		if (self!=null) {
			return self.fixedFrameCount;
		}
		// Returns -1 when no controller has finished Start.
		return -1;
	}
	
	private static string formatTime(float inVal) {
		// The "#.#" format drops the leading zero and a trailing ".0", and the lines below put
		// them back. For example, 0.5 gives ".5" and then "0.5", 3 gives "3" and then "3.0", and
		// 12.34 gives "12.3". Anything under 0.1, negatives included, becomes "0.0".
		string rVal=inVal.ToString("#.#");
		if (inVal<0.1f) {
			rVal="0.0";
		} else if (inVal<1) {
			rVal="0"+rVal;
		}
		if (rVal.IndexOf(".")==-1) {
			rVal+=".0";
		}
		return rVal;
	}
	////////////////////////////////////////////////////////////
	private int												fixedFrameCount=0;
    private bool forceUpdateCounter=false;
	
	private int												rotationCount=0;
	private int												rotationIndex=0;
	
	private int												outfitIndex=0;
	
	private bool											lagRotator=false;
	
	/// <summary>
	/// The counter starts at 0, so the first call fires at once and then every 81 calls (80 down to
	/// -1). Each firing moves the body 4 units above the object named start_N_a, with N cycling 0
	/// to 7, and steps the skin through indices 0 to 4.
	/// </summary>
	void doLagRotation() {
		if (rotationCount > -1) {
			rotationCount--;
			if (rotationCount == -1) {
				rotationCount=80;
				GameObject targGO = GameObject.Find("start_"+rotationIndex+"_a");
				body.transform.position = targGO.transform.position + Vector3.up * 4;
				rotationIndex++;
				if (rotationIndex == 8) rotationIndex = 0;
                setSkin(outfitIndex % 5);
                outfitIndex++;
			}
		}
	}
	
	/// <summary>
	/// Order matters: the no-fly and HUD logic read this step's flags, and doRotations recomputes
	/// onGround and altitude at its end for the next step.
	/// </summary>
	void FixedUpdate () {
		if (lagRotator) {
			doLagRotation();
		}
		if (isFake) return;
		if (skyStart && fixedFrameCount < 5 && ControlHandler.self && ControlHandler.self.throttleStick) {
			// Pins the throttle stick at full so that the airborne engine target stays high during
			// a sky start.
			ControlHandler.self.throttleStick.pos=new Vector2(0,1);
			
		}
		if (timeoutCount > -1) {
			timeoutCount--;
			if (timeoutCount == -1) {
				LevelManager.LevelComplete();
			}
		}
		if (!paused) {
			// Fires on the first unpaused fixed step after Update has counted two frames; it frees
			// the body and starts the engine loop.
			if (locked && !isControllable && frameCount > 1) {
				locked = false;
				isControllable = true;
				body.constraints = RigidbodyConstraints.None;
				if (LevelManager.has_selected_one_level) {
					audioSource.Play();
				}
			}
			if (goodToGo) {

				// Warnings advance only on fixed frames that are multiples of 100 and only while
				// play is live, so a crash or finish freezes the countdown.
				if (fixedFrameCount % 100 == 0 && noFlyTimer > -1) {
					if (noFlyTimer % 2 == 0) {
						Persistent.Toast("Turn back! (" + noFlyTimer + ")");
					} else {
						Persistent.Toast("Low Cabin Pressure! (" + noFlyTimer +")");
					}
					noFlyTimer--;
					if (noFlyTimer == -1) {
						Persistent.crash_reason=Persistent.CRAASH_REASON_OOB;
						LevelManager.LevelCrash();
					}
				}
                // frameCount counts Update frames, so this test can pass on several fixed steps
                // within one frame or on none.
                if (frameCount % 10 == 0 || forceUpdateCounter)
                {
                    forceUpdateCounter = false;
                    if (AirportManager.currentEndPoint != null)
                    {
                        if (LevelManager.currentLevelID == 20)
                        {
                            MooHud.setText("Free Play");
                        }
                        else
                        {
                            // The cast applies before the multiplication, so a distance of 12.7
                            // becomes 12 and is shown as 120m. It is measured from this
                            // component's transform, not from body.
                            float dist=(AirportManager.currentEndPoint.transform.position - self.transform.position).magnitude;
                            MooHud.setText(
                                string.Format("Distance: {0}",
                                TT.blue(TT.formatLargeCurrency((int)dist*10)+"m")
                                )
                                );
                        }
                    }
                }
			}
			// After a crash, no damping, engine or control is applied and the body moves under
			// physics alone.
			if (!crash) {
				dampenPlane();
				doRotations();
			}
		}
		fixedFrameCount++;
	}
	////////////////////////////////////////////////////////////
	private void dampenPlane() {
		// Runs every fixed step, so the factors compound. With no engine force, 0.95 per step
		// leaves about 36% of the velocity after 20 steps. The stronger 0.94 applies only when the
		// body was on the ground on both this step and the last one.
		if (crash) {
			body.angularVelocity = body.angularVelocity * 0.1f;
			body.velocity *= 0.1f;
		} else {
			if (onGround && lastOnGround) {
				body.angularVelocity = body.angularVelocity * 0.8f;
				body.velocity *= 0.94f;
			} else {
				body.angularVelocity = body.angularVelocity * 0.8f;
				body.velocity *= 0.95f;
			}
		}
	}
	
	private float planeControlpercent() {
		// Any id outside 0 to 4 gets the full factor of 1.
		switch(AirportManager.selectedAirplaneId)
			{
			case 0:
				return 1.0f;
			case 1:
				return 0.95f;
			case 2:
				return 0.85f;
			case 3:
				return 0.80f;
			case 4:
				return 0.75f;
			}
		return 1;
	}
	
	private void doRotations() {
		// Caluclate overall control percentage (0 - 0.45)
		float planeControlpercent = Mathf.Clamp(enginePercent * enginePercent,0,0.45f);
		
		// Calculate individual control percentages
		// Yaw
		float controlYaw = 0.28f * planeControlpercent * 1.5f * sluggishnessOverride;
		// Roll
		float controlRoll = 0.18f * planeControlpercent * 0.5f * sluggishnessOverride;
		// Pitch
		float controlPitch = 0.10f * planeControlpercent * 0.5f * sluggishnessOverride;
		
		// Set default target angles for flaps
		aileronLtarg=0;
		// The surface targets reset to neutral every step and only held input below sets them
		// again. As an example of the strengths above, an enginePercent of 0.6 gives a control
		// scale of 0.36, so roll is 0.18*0.36*0.5 = 0.0324 when sluggishnessOverride is 1.
		aileronRtarg=0;
		rudderTarg=0;
		elevatorsTarg=0;
		
		float aileron_delit=40;
		float elevators_delit=20;
			if (!hasFinished) {
				// On the ground, the target is 0 at idle, 0.8 with throttle and -0.4 with brake,
				// brake winning, and it is then scaled by throttleAmount. In the air there is a
				// floor of 0.14 plus 0.86 of the throttle, halved by brake, minus a pitch term.
				// For example, full throttle at 7° pitch gives 7/14*0.4 = 0.2, so the target is
				// 0.8. The 0.2 cap applies before Abs, so at -14° the term is 0.4 and the target
				// is 0.6.
				if (onGround) {
					engineTarg=0;
					if (ControlHandler.throttleDown) {
						engineTarg=0.8f;
					}
					if (ControlHandler.brakeDown) {
						engineTarg =-0.4f;
					}
					engineTarg *= ControlHandler.throttleAmount;
				} else {
					float max_percent=0.86f*ControlHandler.throttleAmount;
					engineTarg=0.14f+max_percent;
					
					if (ControlHandler.brakeDown) {
						engineTarg *= 0.5f;
					}
					float planePitch=getPitchDegrees()/pitchMax;
					planePitch*=0.4f;
					if (planePitch > 0.2f) planePitch = 0.2f;
					planePitch=Mathf.Abs(planePitch);
					engineTarg -= planePitch;
					if (engineTarg < 0) engineTarg = 0;
				}
			} else {
				if (!onGround) {
					engineTarg=1;
				} else {
					engineTarg=0;
				}
			}
			// The engine eases toward its target at different rates. Reversing from forward closes
			// 1/120 of the gap per step. A non-zero target closes 1/400, or 1/200 on the ground
			// below 0.2, so spin-up from 0 toward 0.8 starts at +0.004 per step. A zero target
			// decays by 1/200 above 0.55, by 1/144 down to 0.1, then by 1/10 to settle.
			if (engineTarg < 0 && enginePercent > 0) {
				enginePercent += (engineTarg-enginePercent)/120f;  
			} else {
				if (engineTarg != 0) {
					if (onGround) {
						if (enginePercent > 0.2f) {
							enginePercent += (engineTarg-enginePercent)/400f;
						} else {
							enginePercent += (engineTarg-enginePercent)/200f;
						}
					} else {
						enginePercent += (engineTarg-enginePercent)/400f;
					}
				} else {
					
					if (enginePercent > 0.55f) {
						if (engineTarg < enginePercent) {
							enginePercent += (engineTarg-enginePercent)/200f;
						} else {
							enginePercent += (engineTarg-enginePercent)/400f;
						}
							
					} else if (enginePercent > 0.1f) {
						enginePercent += (engineTarg-enginePercent)/144f;
					} else {
						enginePercent += (engineTarg-enginePercent)/10f;
					}
				}
			}
			
			// Thrust along the nose. With a 0.02 s fixed step and the engine at 1, that is
			// 1200*0.02 = 24 per step.
			Vector3 engineforce =body.transform.forward * Time.fixedDeltaTime* forwardForce * enginePercent*1f;
			body.AddForce(engineforce);
			
			////////////////////////////////////////////////////////////
			// Horizontal control
			if (ControlHandler.leftDown || ControlHandler.rightDown) {
				// Left is +1. In the air, the roll torque is proportional to a tenth of the
				// remaining error to the target roll, with small pitch and yaw coupling added. On
				// the ground, input only yaws the body: the direction flips while reversing, and
				// the strength is capped by an engine level of 0.2.
				int direction = ControlHandler.leftDown ? 1 : -1;
				if (!onGround) {
					float targetAngle = rollMax * direction * Mathf.Abs(ControlHandler.horzAmount);
					if (Persistent.frustration) {
						targetAngle*=4;
					}
					float currentAngle = getRollDegrees();
					float diffAngle = (targetAngle-currentAngle)/10.0f;
					
					
					body.angularVelocity += (Quaternion.identity*(body.transform.forward*controlRoll*diffAngle));
					
					
					
					body.angularVelocity += (Quaternion.identity*(body.transform.right*(-controlPitch* 0.1f)*ControlHandler.horzAmount*direction));
					body.angularVelocity += (Quaternion.identity*(Vector3.up*(controlYaw* 0.4f) *ControlHandler.horzAmount*-direction));
				} else {
					float a = 1;
					if (enginePercent<0) {
						a = -1;
					}
					body.angularVelocity += (Quaternion.identity*( a *Vector3.up*0.3f *-direction*Mathf.Clamp(Mathf.Abs(enginePercent),0,0.2f)));
				}
				
				// The rudder target is 20*0.24 = 4.8°.
				aileronLtarg = elevators_delit * direction;
				aileronRtarg = elevators_delit * -direction;
				
				rudderTarg = elevators_delit * 0.24f * direction;
			}
			////////////////////////////////////////////////////////////
			// Vertical control
			if (ControlHandler.upDown || ControlHandler.downDown) {
				int direction = ControlHandler.upDown ? 1 : -1;
				// Holding up on the ground applies no pitch torque, so the nose cannot lift before
				// takeoff. The ailerons then deflect together by 40°, and when a roll is also
				// held, one side uses 20° instead.
				float targetAngle = pitchMax * direction * Mathf.Abs(ControlHandler.vertAmount);
				if (Persistent.frustration) {
					targetAngle *= 2;
				}
				float currentAngle = getPitchDegrees();
				float diffAngle = (targetAngle-currentAngle)/10.0f;
				if (onGround && ControlHandler.upDown) {
					
				} else {	
					body.angularVelocity += (Quaternion.identity*(body.transform.right*controlPitch * diffAngle));
				}
				if (ControlHandler.leftDown) {
					aileronLtarg = aileron_delit * -direction;
					aileronRtarg = elevators_delit * -direction;
				} else if (ControlHandler.rightDown) {
					aileronLtarg = elevators_delit * -direction;
					aileronRtarg = aileron_delit * -direction;
				} else {
					aileronLtarg = aileron_delit * -direction;
					aileronRtarg = aileron_delit * -direction;
				}
				
				elevatorsTarg = elevators_delit*-direction;
			}
			
			// Each surface eases a tenth of the way to its target per step.
			aileronLactual += (aileronLtarg-aileronLactual)/10.0f;
			aileronRactual += (aileronRtarg-aileronRactual)/10.0f;
			rudderActual+=(rudderTarg-rudderActual)/10.0f;
			elevatorsActual+=(elevatorsTarg-elevatorsActual)/10.0f;
			
			if (wingFlaps_Left!=null && wingFlaps_Right!=null) {
				// Loops over the left array's length, so wingFlaps_Right must be at least as long.
				// The multipliers for indices 0, 1 and 2 are 2, 1 and 0.5, and any later index
				// keeps 2.
				for (int i = 0;i < wingFlaps_Left.Length; i++) {
					
					float multi = 2.0f;
					if (i == 1) multi *= 0.5f;
					if (i == 2) multi *= 0.25f;
					
					wingFlaps_Left[i].transform.localEulerAngles = new Vector3 ( aileronLactual * multi,wingFlaps_Left[i].transform.localEulerAngles.y,wingFlaps_Left[i].transform.localEulerAngles.z); 
					wingFlaps_Right[i].transform.localEulerAngles = new Vector3(aileronRactual * multi,wingFlaps_Right[i].transform.localEulerAngles.y,wingFlaps_Right[i].transform.localEulerAngles.z); 
				}
			}
			if (rudder) {
				rudder.transform.localEulerAngles = new Vector3 (0, rudderActual,0);
			}
			if (elevators) {
				elevators.transform.localEulerAngles = new Vector3 (elevatorsActual,elevators.transform.localEulerAngles.y,elevators.transform.localEulerAngles.z);
			}
			if (elevators2) {
				elevators2.transform.localEulerAngles = new Vector3 (elevatorsActual,elevators2.transform.localEulerAngles.y,elevators2.transform.localEulerAngles.z);
			}
			float computedRollDegrees = getRollDegrees();
		float computedPitchDegrees = getPitchDegrees();
			
			
		// Auto-levelling applies only with no direction held, and angles within ±2° are left
		// alone. The correction is angle/180, raised to ±0.1 for anything below 36°. So 10° of
		// roll and 30° of roll both get -0.1, while 45° of pitch gives 0.25*0.1 = 0.025 toward
		// level.
		if (!ControlHandler.leftDown && !ControlHandler.rightDown && !ControlHandler.upDown && !ControlHandler.downDown) { // Auto-Leveling Plane
				// Auto-level plane
				if (computedRollDegrees < -2 || computedRollDegrees > 2) {
					float targetAngle = computedRollDegrees/180f;
					if (targetAngle < 0 && targetAngle > -0.2f) targetAngle = -0.1f;
					if (targetAngle> 0 && targetAngle < 0.2f) targetAngle = 0.1f;
					body.angularVelocity += (Quaternion.identity*(body.transform.forward*1.0f * -targetAngle));
				}
				if (computedPitchDegrees < -2 || computedPitchDegrees > 2) {
					float targetAngle = computedPitchDegrees/180f;
					if (targetAngle < 0 && targetAngle > -0.2f) targetAngle = -0.1f;
					if (targetAngle> 0 && targetAngle < 0.2f) targetAngle = 0.1f;
					body.angularVelocity += (Quaternion.identity*(body.transform.right*0.1f * -targetAngle));
				}
		}
			/////////////////////////////////////////
			// ROUGH SPEED CALC
			Vector3 localizedVelocity = body.transform.InverseTransformDirection (body.velocity);
			// Speeds are in body-local axes: z runs along the nose and y along the body's up.
			forwardSpeed = localizedVelocity.z;
			fallingSpeed = localizedVelocity.y;
			
			// Crude Anti-Grav
		// Caluclate patial forward percent per max speed
			float speedPercent = forwardSpeed;
			// Forward speed is capped at maxSpeed, so speedPercent lies at or below 1. For
			// example, a speed of 3 with the engine at 0.3 gives 0.5*9.8*0.3*6.4 = 9.408 of upward
			// acceleration. The result is capped at 9.8, which offsets gravity, and it is not
			// applied once the aircraft has finished and is on the ground.
			if (speedPercent > maxSpeed) speedPercent = maxSpeed;
			speedPercent /= maxSpeed;
			
			// Compute antigraveness
			float antiGrav = speedPercent*9.8f*enginePercent*6.4f;
			if (antiGrav > 9.8f) antiGrav = 9.8f;
			// Smooth out
			antiGravActual += (antiGrav - antiGravActual) * (Time.fixedDeltaTime*0.25f);
			
			// Apply
			if (!hasFinished || !onGround) {
				body.AddForce(Vector3.up*(antiGrav),ForceMode.Acceleration);
			}

			
			if (propellor1) {
				// Spin each step is proportional to the engine level, and it runs backwards when
				// the engine is reversing.
				propellor1.transform.localEulerAngles += new Vector3(0,0,(enginePercent)*100+(Random.value*0.01f));
			}
			if (propellor2) {
				propellor2.transform.localEulerAngles += new Vector3(0,0,(enginePercent)*100+(Random.value*0.01f));
			}
			if (propellor3) {
				propellor3.transform.localEulerAngles += new Vector3(0,0,(enginePercent)*100+(Random.value*0.01f));
			}
			if (propellor4) {
				propellor4.transform.localEulerAngles += new Vector3(0,0,(enginePercent)*100+(Random.value*0.01f));
			}
			
			////////////////////////////////////////////////////////////
			
			altitude = 0;
			// Casts straight down from each rear wheel for up to 140 units, against layers 4, 10
			// and 12 only. A missed cast adds 0 but the sum is still halved. For example, hits at
			// 0.5 and 0.5 give 0.45, which is airborne, while 0.49 and 0.49 give 0.44, which is
			// grounded.
			int layerMask = 1<<4 | 1<<10 | 1<<12;
			onGround=false;
			overWater=false;
			onWater=false;
			if (Physics.Raycast (wheel_rear_right.transform.position, Vector3.up*-1,out hit, 140.0f,layerMask)) {
				altitude+=hit.distance;
				if (hit.collider != null && hit.collider.tag == "Water" ) {
					overWater=true;
				}
			}
			if (Physics.Raycast (wheel_rear_left.transform.position, Vector3.up*-1,out hit, 140.0f,layerMask)) {
				altitude+=hit.distance;
				if (hit.collider != null && hit.collider.tag == "Water" ) {
					overWater=true;
				}
			}
			altitude=(altitude*0.5f)-0.05f;
			if (altitude<0) altitude = 0;
			if (altitude < 0.44447f	) {
				onGround=true;
			}
		
			if (onGround) {
				altitude = 0;
			}
			// Close to a surface that was not tagged Water, each wheel is cast again with the
			// range extended by its collider's half-height plus 130, to check for water
			// underneath.
			if (!overWater && altitude < 2) {
				// For when reading altitude on TOP of water....
				if (Physics.Raycast (wheel_rear_left.transform.position, Vector3.up*-1,out hit,(wheel_rear_left.collider.bounds.extents.y)+130.0f ,layerMask)) {
					if (hit.collider != null && hit.collider.tag == "Water" ) {
						overWater=true;
					}
				}
				if (Physics.Raycast (wheel_rear_right.transform.position, Vector3.up*-1,out hit, (wheel_rear_right.collider.bounds.extents.y)+130.0f,layerMask)) {
					if (hit.collider != null && hit.collider.tag == "Water" ) {
						overWater=true;
					}
				}
			}
			
			// The aircraft counts as on water only when it is grounded over water with the engine
			// above 0.025, and that turns the wake trails on.
			if (overWater && onGround && enginePercent>0.025f) {
				onWater=true;
			}
			
			
			
			
			if (onWater) {
				waterTrail1.gameObject.SetActive(true);
				waterTrail2.gameObject.SetActive(true);
				waterTrailMiddle.gameObject.SetActive(true);
			} else {
				waterTrail1.gameObject.SetActive(false);
				waterTrail2.gameObject.SetActive(false);
				waterTrailMiddle.gameObject.SetActive(false);
			}
			
			
			// Checked only on the first step of contact. If the previous step's local vertical
			// speed was above maxFallingSpeed, the level crashes; otherwise a touchdown clip plays
			// on land but not on water.
			if ((onGround && !lastOnGround)
			|| (onWater && !lastOnWater)) {
				if (lastFallingSpeed > maxFallingSpeed) {
					// Ouch
					LevelManager.LevelCrash();
				} else {
					// Phew, where not so hard...
					if (!onWater) {
						SoundHandler.playClip(SoundHandler.self.clip_touch,true,1);
					}
				}
			};
			///////////////////////////////////////
			if (onGround || timeOffGround < 10 || ControlHandler.throttleAmount < 0.2f) {
				CameraFollow2D.self.camPosTarget = camTargPosUP;
			} else {
				CameraFollow2D.self.camPosTarget = camTargPos;
			}
			
			fold_actual += (fold_targ-fold_actual)/15f;
			flap_actual += (flap_targ-flap_actual)/20f;
			// Above 1.47 units the gear folds to 90° and the flaps go to 0°, and below that it
			// reverses. Sounds play only on the step the direction changes, and because
			// lastFoldingOut starts true, there is no gear-down sound at spawn.
			if (altitude > 1.47f) {
				fold_targ = 90;
				flap_targ = 0;
				foldingIn=true;
				foldingOut=false;
			} else {
				fold_targ = 0;
				flap_targ = 90;
				foldingOut=true;
				foldingIn=false;
			}
			foreach (GameObject go in flap_left) {
				go.transform.localEulerAngles = new Vector3(0,0,-flap_actual);
			}
			foreach (GameObject go in flap_right) {
				go.transform.localEulerAngles = new Vector3(0,0,flap_actual);
			}
			foreach (GameObject go in flap_mid) {
				go.transform.localEulerAngles = new Vector3(flap_actual*2f,0,0);
			}
			
			foreach (GameObject go in fold_left) {
				go.transform.localEulerAngles = new Vector3(0,0,fold_actual);
			}
			foreach (GameObject go in fold_right) {
				go.transform.localEulerAngles = new Vector3(0,0,-fold_actual);
			}
			foreach (GameObject go in fold_mid) {
				go.transform.localEulerAngles = new Vector3(fold_actual,0,0);
			}
			
			if (foldingIn && !lastFoldingIn) {
				SoundHandler.playClip(SoundHandler.self.clip_gear_up,true,0.5f);
			}
			if (foldingOut && !lastFoldingOut) {
				SoundHandler.playClip(SoundHandler.self.clip_gear_down,true,0.5f);
			}
			lastFoldingIn = foldingIn;
			lastFoldingOut = foldingOut;
			/////////////////////////////////////////
			if (!hasFinished && !hasCrashed) {
				if (low_alt_timer > -1) {
					low_alt_timer--;
					if (low_alt_timer==50 || low_alt_timer==30 || low_alt_timer==10) {
						Persistent.Toast("Low Altitude!");
						SoundHandler.playClip(SoundHandler.self.clip_stall,true,1);
					}
					if (low_alt_timer==40 || low_alt_timer==20 ||low_alt_timer==0) {
						Persistent.Toast(" ");
						SoundHandler.playClip(SoundHandler.self.clip_stall,false,1);
					}
				} else {
					if (altitude > 2.5) {
						has_been_high=true;
					}
					// Arms only after the aircraft has been above 2.5 at least once, on the step
					// altitude crosses from 2 or more to below 2, while airborne and after 200
					// fixed frames. This keeps takeoff from triggering it.
					if (has_been_high && altitude < 2 && last_altitude >= 2 && !onGround && fixedFrameCount > 200) {
						low_alt_timer = 51;
					}
				}
			}
			if (!onGround) {
				timeOffGround++;
			} else {
				timeOffGround=0;
			}
			// These values are kept for the next step's edge checks on touchdown, water entry,
			// landing speed and altitude crossing.
			lastOnGround = onGround;
			lastOnWater = onWater;
			lastFallingSpeed = fallingSpeed;
			last_altitude = altitude;
		
	}
	
	
	/// <summary>
	/// Maps any angle into the range above -180 up to 180. For example, 350 gives -10, 360 gives 0
	/// and 540 gives 180.
	/// </summary>
	float fixDegrees(float iVal) {
		float rVal = iVal;
		while (rVal < 0) {
			rVal+=360;
		}
		while (rVal > 360) {
			rVal-=360;
		}
		if (rVal > 180) {
			rVal-=360;
		}
		return rVal;
	}
	
	public bool validPitch() {
		float diff = fixDegrees(body.transform.localEulerAngles.x);
		// The allowed band scales with stick deflection, so with no vertical input this is always
		// false.
		return (Mathf.Abs(diff) < 25*Mathf.Abs(ControlHandler.vertAmount));
	}
	
	public bool validYaw() {
		float diff = fixDegrees(body.transform.localEulerAngles.y);
		// fixDegrees never returns below -180, so this is false only at exactly 180.
		return (Mathf.Abs(diff) < 180);
	}
	
	public bool validRoll() {
		float diff = fixDegrees(body.transform.localEulerAngles.z);
		return (Mathf.Abs(diff) < 12);
	}
	
	public float getYawDegrees() {
		return fixDegrees(body.transform.localEulerAngles.y);
	}
	
	public float getRollDegrees() {
		return fixDegrees(body.transform.localEulerAngles.z);
	}
	
	public float getPitchDegrees() {
		return fixDegrees(body.transform.localEulerAngles.x);
	}
	
	public bool												isFake=false;
	
	public Renderer[]										skinSources;
	public GameObject										santaHat;
	public void setSkin(int inVal) {
		// The hat shows only for index 5. inVal must be a valid index into
		// Persistent.self.skinSourceMaterials.
		santaHat.SetActive(inVal == 5);
		Material sourceMaterials = Persistent.self.skinSourceMaterials[inVal];
		setSkinRecursive(gameObject,sourceMaterials);
	}
	
	private void setSkinRecursive(GameObject g, Material sourceMaterials) {
		// Visits the object and every descendant depth-first, replacing the material only on
		// objects whose names start with "p_" and that have a renderer.
		if (g.name.IndexOf("p_") == 0 && g.renderer != null) {
			g.renderer.material = sourceMaterials;
		} 
		foreach (Transform tee in g.transform) {
			setSkinRecursive(tee.gameObject,sourceMaterials);
		}
	}
	
	////////////////////////////////////////////////////////////
	public 	GameObject					projector;
	public 	GameObject					propellor1;
	public 	GameObject					propellor2;
	public 	GameObject					propellor3;
	public 	GameObject					propellor4;

	public Rigidbody					body;

	public WheelCollider				wheel_front_left;
	public WheelCollider				wheel_front_right;
	public WheelCollider				wheel_rear_left;
	public WheelCollider				wheel_rear_right;
	
	public GameObject[]					flap_left;
	public GameObject[]					flap_right;
	public GameObject[]					flap_mid;
	private float						flap_targ;
	private float						flap_actual;
	
	public GameObject[]					fold_left;
	public GameObject[]					fold_right;
	public GameObject[]					fold_mid;
	private float						fold_targ;
	private float						fold_actual;
	
	public GameObject[]					wingFlaps_Left;
	public GameObject[]					wingFlaps_Right;
	public GameObject					elevators;
	public GameObject					elevators2;
	public GameObject					rudder;
	
	public float						aileronLtarg;
	public float						aileronRtarg;
	public float						elevatorsTarg;
	public float						rudderTarg;
	
	public float						aileronLactual;
	public float						aileronRactual;
	public float						elevatorsActual;
	public float						rudderActual;
	
	public	GameObject					camTargPos;
	public	GameObject					camTargPosUP;
	public	GameObject					camPosFixed;
	
	/// <summary>
	/// A single hit shared by every raycast in doRotations, so each cast overwrites the one before.
	/// </summary>
	private	RaycastHit 					hit;
	
	private AudioSource 				audioSource;
	private float						pitch;
	private AudioSource					waterSource;
	private AudioClip					waterClip;
	////////////////////////////////////////////////////////////
	public static 	Motorcycle_Controller self;
	////////////////////////////////////////////////////////////
	public 	float 								chaseOverride=3;
	/// <summary>
	/// Multiplies the yaw, roll and pitch control strengths in doRotations.
	/// </summary>
	public 	float 								sluggishnessOverride=1;

	public GameObject									waterTrail1;
	public GameObject									waterTrail2;
	public GameObject									waterTrailMiddle;

	////////////////////////////////////////////////////////////
	private bool skyStart=false;
    
	/// <summary>
	/// Counts fixed steps since the aircraft left the ground; the camera uses it for its 10-step
	/// grace period.
	/// </summary>
	private int timeOffGround=0;
	
	private float 								antiGravActual=0;
	
	private float								last_altitude;
	
	private bool									overWater=false;
	
	private	bool									has_been_high=false;
	
	////////////////////////////////////////////////////////////
	public 	float 								enginePercent =0;
	public 	float								engineTarg =0;
	
	private float									pitchTarg;
	private float 								pitchPercent=0;
	
	/// <summary>
	/// The forward speed at which lift stops growing.
	/// </summary>
	private float								maxSpeed=6;
	private float								forwardForce=1200;
	
	/// <summary>
	/// A touchdown crashes the level when the previous step's local vertical speed was above this
	/// value.
	/// </summary>
	private float								maxFallingSpeed=0.8f;
	
	private float								fallingSpeed;
	private float								lastFallingSpeed;
	
	public  bool								onGround=false;
	private bool								foldingOut;
	private bool								foldingIn=false;
	private bool								lastFoldingIn=false;
	private bool								lastFoldingOut=true;
	private bool								lastOnGround;
	private bool								lastOnWater;
	public  bool								onWater=false;
}
