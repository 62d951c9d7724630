/*
 * Handles hoops that the plane flies through, which are meant to be taken in order using the
 * static currentId. Statics shared by all hoops track the progress, and reset clears them.
 */
using UnityEngine;

public class LoopScript : MonoBehaviour
{
	public GameObject[] hoopQuads;
	public static int currentId = 0;
	public static int highestId = 0;
	public static int numCollected = 0;
	
	private int id;
	public static bool did_get_all_loops = false;
	
	private bool lastCurrent = false;
	public bool alwaysOff = true;
	private bool isCurrent
	{
		get {
			return (currentId == id);
		}
	}
	public static void reset()
	{
		currentId = 0;
		did_get_all_loops = false;
		highestId = 0;
		numCollected = 0;
	}
	void Start( )
	{
		
	}
	public void init( int inVal )
	{
		id = inVal;
		gameObject.name = "PlaneHoop:" + id;
	}
	void activateMe( )
	{
		if( alwaysOff )
		{
			return;
		}
	}
	void deactivateMe( )
	{
		if( alwaysOff )
		{
			return;
		}
		foreach( GameObject quad in hoopQuads )
		{
			if( quad != null && quad.renderer != null && quad.renderer.material != null )
			{
				quad.renderer.material = Instructor.self.mat_loop_disabled;
			}
		}
	}
	/// <summary>
	/// The tween works in scale times 100, so a value of 20 gives a uniform scale of 0.2.
	/// </summary>
	public void scaleCallback( float inVal )
	{
		transform.localScale = Vector3.one * (inVal * 0.01f );
	}
	void OnTriggerEnter( Collider other )
	{
		planeContact();
	}
	public void planeContact( )
	{
		if( alwaysOff )
		{
			collider.enabled = false;
			// An always-off hoop turns off its collider so it reacts only once, then shrinks from
			// its current scale toward 0.2.
			Tweenie.makeTweenie().tween( transform.localScale.x * 100f, 20f, scaleCallback, false, 2f,string.Empty, true );
		}
		else
		{
			if( Motorcycle_Controller.goodToGo )
			{
				// This is true only when the hoop touched is the expected one and its id equals
				// highestId, so any later contact overwrites the result.
				did_get_all_loops = isCurrent && (id == highestId);
				
				SoundHandler.playClip( SoundHandler.self.clip_pop, true, 1f );
				deactivateMe();
				// The next expected hoop follows the touched hoop, even if hoops were skipped
				// before it.
				currentId = id+1;
				numCollected ++;
			}
		}
	}
}
