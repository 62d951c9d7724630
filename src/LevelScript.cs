/*
 * Runs the level as a state machine on every physics step, moving from starting through takeoff
 * and flight to landing and finished. Static fields hold the state, the edge flags for the exit
 * area and a shown/hidden pair per tutorial hint, so every part of the game reads the same values.
 * Each hint is shown once and hidden once, and each depends on the one before it. The landing
 * state ends the level when the plane rests inside the exit area. clearMe puts these static values
 * back to their starting values, since statics outlive any one component.
 */
using UnityEngine;
using LitJson;


public class LevelScript : MonoBehaviour
{
	public static LevelScript self;
	public const int STATE_STARTING = 0;
	public const int STATE_PINCHING = 1;
	public const int STATE_TAKEOFF = 2;
	public const int STATE_FLIGHT = 3;
	public const int STATE_PINCHING2 = 4;
	public const int STATE_LANDING = 5;
	public const int STATE_FINISHED = 6;
	
	/// <summary>
	/// Only the constants STATE_STARTING, STATE_TAKEOFF, STATE_FLIGHT, STATE_LANDING and
	/// STATE_FINISHED are ever assigned in this class.
	/// </summary>
	public static int state = STATE_STARTING;
	
	public static bool inPickupArea;
	public static bool lastInPickupArea;
	public static bool inExitArea;
	public static bool lastInExitArea;
	public static GameObject pickupTrigger;
	public static GameObject exitTrigger;
	
	public static bool start_timer_immediately = false;
	private static bool shown_hint_throttle = false;
	private static bool hidden_hint_throttle = false;
	private static bool shown_hint_takeoff = false;
	private static bool hidden_hint_takeoff = false;
	private static bool shown_hint_reverse = false;
	private static bool hidden_hint_reverse = false;
	private static bool shown_hint_reduce = false;
	private static bool hidden_hint_reduce = false;
	
	/// <summary>
	/// Counts fixed steps since clearMe, and gates the first hint.
	/// </summary>
	private static int script_frame_count = 0;
	/// <summary>
	/// Starts true so that the first step off the ground counts as a liftoff.
	/// </summary>
	private static bool lastOnGround = true;
	
	public static bool planeIsBackwards = false;
	
	void Start( )
	{
		self = this;
	}
	static bool validState()
	{
		return Motorcycle_Controller.goodToGo;
	}
	/// <summary>
	/// Wraps an angle into the range -180 to 180, for example 370 becomes 10 and -190 becomes 170.
	/// </summary>
	float normalisedRotation( float inRotation )
	{
		float output = inRotation;
		
		while( output < -180f )
		{
			output += 360f;
		}
		while( output > 180f )
		{
			output -= 360f;
		}
		return output;
	}
	
	public static void clearMe()
	{
		state = LevelScript.STATE_STARTING;
		
		inPickupArea = false;
		lastInPickupArea = false;
		inExitArea = false;
		lastInExitArea = false;
		
		shown_hint_throttle = false;
		hidden_hint_throttle = false;
		shown_hint_takeoff = false;
		hidden_hint_takeoff = false;
		shown_hint_reverse = false;
		hidden_hint_reverse = false;
		shown_hint_reduce = false;
		hidden_hint_reduce = false;	

		script_frame_count = 0;
		start_timer_immediately = false;
		
		lastOnGround = true;
	}
	public void FixedUpdate()
	{
		if( state == STATE_STARTING )
		{
			if( validState() )
			{
				Instructor.hideAllInstruction();
				state = STATE_TAKEOFF;
			}
		}
		// Levels 2 and up mark the tutorial finished on every step, so the hint block below is
		// skipped for them.
		if( LevelManager.currentLevelID >= 2 )
		{
			LevelManager.hasFinishedTutorial = true;
		}
		if( state == STATE_TAKEOFF )
		{
			if( validState())
			{
				//flying
				if( Persistent.inEditor )
				{
					//Start test flight HERE by pressing the B key
					if( Input.GetKeyDown( KeyCode.B ) )
					{
						// Editor-only shortcut that places the plane 5 units along the end point's
						// up axis plus 1 world unit higher, and faces it down that axis.
						Motorcycle_Controller.self.transform.position = AirportManager.currentEndPoint.transform.position + AirportManager.currentEndPoint.transform.up * 5f + new Vector3( 0f, 1f, 0f );
						Motorcycle_Controller.self.transform.forward = AirportManager.currentEndPoint.transform.up * -1;
						state = STATE_FLIGHT;
						
						Instructor.hideAllInstruction();
					}
				}
				// This reads as (hints on and tutorial unfinished) or forced, because && binds
				// tighter than ||.
				if( !Persistent.disableHints && !LevelManager.hasFinishedTutorial || Persistent.forceTutorial )
				{
					//ACCELERATE
					if( !shown_hint_throttle )
					{
						// The throttle hint waits for more than 60 fixed steps after clearMe.
						if( script_frame_count > 60 )
						{
							shown_hint_throttle = true;
							Instructor.flashIndefinite( "Push the throttle to full.",true,false,false,false,false,false );
						}
					}
					else if( !hidden_hint_throttle )
					{
						if( ControlHandler.throttleAmount > 0.8f || Persistent.testing )
						{
							hidden_hint_throttle = true;
							Instructor.hideAllInstruction();
						}
					}
					
					if( hidden_hint_throttle )
					{
						//TAKE OFF!
						if( !shown_hint_takeoff )
						{
							if( Motorcycle_Controller.self.enginePercent > 0.24f )
							{
								shown_hint_takeoff = true;
								
								// With tilt control the takeoff hint is a timed flash and counts
								// as hidden at once, so the radar stage follows without waiting
								// for input.
								if( ControlHandler.tilt_enabled )
								{
									Instructor.flash( "Tilt back to take off!",false,false,false,false,false,false );
									hidden_hint_takeoff = true;
								}
								else
								{
									Instructor.flashIndefinite( "Pull back to take off!",false,true,false,false,false,false );
								}
							}
						}
						else if( !hidden_hint_takeoff )
						{
							// A vertical input below -0.4, which means pulling back, or the down
							// button dismisses the hint.
							if( ControlHandler.vertAmount < -0.4f || ControlHandler.downDown )
							{
								hidden_hint_takeoff = true;
								Instructor.hideAllInstruction();
							}
						}
					}
					if( hidden_hint_takeoff )
					{
						bool onGround = Motorcycle_Controller.self.onGround;
						
						//RADAR
						if( !onGround && lastOnGround )
						{
							Instructor.flash( "This is your radar!",false,false,false,false,true,false );
						}
						lastOnGround = onGround;
						
 						//HEAD TO EXIT
						bool inAir = Motorcycle_Controller.altitude >= 3.1412f;
						if( inAir )
						{
							Instructor.flash( "Head towards the blip!",false,false,false,true,false, false);
							state = STATE_FLIGHT;
						}
					}
				}
				else
				{
					//just start
					state = STATE_FLIGHT;
				}
			}
			
		}
		if( state == STATE_FLIGHT)
		{
			if( validState())
			{
				//flying
				if( Persistent.inEditor )
				{
					//Start test flight HERE by pressing the B key
					if( Input.GetKeyDown( KeyCode.B ) )
					{
						Motorcycle_Controller.self.transform.position = AirportManager.currentEndPoint.transform.position + AirportManager.currentEndPoint.transform.up * 5f + new Vector3( 0f, 1f, 0f );
						Motorcycle_Controller.self.transform.forward = AirportManager.currentEndPoint.transform.up * -1;
						Instructor.hideAllInstruction();
					}
				}
				float magn = ( AirportManager.currentEndPoint.transform.position - Motorcycle_Controller.self.transform.position ).magnitude;
				bool approachingTarget = magn < 100f;
				if( approachingTarget )
				{
					// As at the hint gate above, precedence makes this level 0 with hints on, or
					// forced.
					if( !Persistent.disableHints && LevelManager.currentLevelID == 0 || Persistent.forceTutorial )
					{
						if( !shown_hint_reduce )
						{
							// If the throttle is already at 0.1 or less on approach, no hint is
							// shown and landing starts at once.
							if( ControlHandler.throttleAmount > 0.1f )
							{
								shown_hint_reduce = true;
								Instructor.flashIndefinite( "Start reducing speed!",false,false,false,false,false,true );
							}
							else
							{
								shown_hint_reduce = true; hidden_hint_reduce = true;
								Instructor.hideAllInstruction();
								state = STATE_LANDING;	
							}
						}
						else if( !hidden_hint_reduce && ControlHandler.throttleAmount <= 0.2f  )
						{
							hidden_hint_reduce = true;
							Instructor.hideAllInstruction();
							state = STATE_LANDING;
							
							LevelManager.hasFinishedTutorial = true;
						}
					}
					else
					{
						state = STATE_LANDING;
					}
				}
				else
				{
					//too far away
				}
			}
		}
		if( state == STATE_LANDING)
		{
			float speedy = Motorcycle_Controller.self.body.velocity.magnitude;
			bool slowerThan1 = speedy < 1f;
		
			// This is a rising edge against lastInExitArea, which is only updated during landing,
			// so the beacons are cleared once per entry.
			if( inExitArea && !lastInExitArea )
			{
				exitTrigger.GetComponent< BoardingTriggers>().clearBeacons();
			}
			
			if( LevelManager.currentLevelID == 0 )	
			{
				// On level 0, leaving the exit area shows the reverse hint once. Engaging reverse
				// gear or the brake hides it.
				if( !inExitArea && lastInExitArea && !shown_hint_reverse )
				{
					shown_hint_reverse = true;
					Instructor.flashIndefinite( "Reverse if you overshoot",false,false,true,false,false, false );
				}
				if( shown_hint_reverse && !hidden_hint_reverse )
				{
					if( !ControlHandler.gear_forwards || ControlHandler.brakeDown )
					{
						Instructor.hideAllInstruction();
						hidden_hint_reverse = true;
					}
				}
			}
			
			// Moving to STATE_FINISHED means this block never runs again, so LevelComplete is
			// called once.
			if( inExitArea && slowerThan1 )
			{
				state = STATE_FINISHED;
				LevelManager.hasFinishedTutorial = true;
				LevelManager.LevelComplete();
			}
			lastInExitArea = inExitArea;
		}
		
		
		// Counts up in every state, not only while hints are pending.
		script_frame_count ++;
	}
	
}
