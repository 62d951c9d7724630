/*
 * Turns the speed needle by forward speed each frame while flying, but not on the back screen.
 */
using UnityEngine;

public class MeshVelo : MonoBehaviour
{
	public GameObject needleHolder;
	public static bool discharging;
	
	public static MeshVelo self = null;
	void Start( )
	{
		self = this;
	}
	public static void setPos( )
	{
		
	}
	
	bool isPointOverTank( float inX, float inY )
	{
		// Checks screen pixels against the left 20% of the width and the band from 50% to 80% of
		// the height.
		float percX = inX/Screen.width;
		float percY = inY/Screen.height;
		return percX < 0.2f && percY > 0.5f && percY < 0.8f;
	}
	public void FixedUpdate()
	{
		
	}
	void Update( )
	{
		if( !Persistent.inBackScreen  && Motorcycle_Controller.goodToGo)
		{
			setPos();
			
			if( needleHolder != null )
			{
				// This works out to forwardSpeed times 20 degrees, so a speed of 7 gives 140
				// degrees clockwise.
				float percent = Motorcycle_Controller.forwardSpeed*100f/700f;
				percent *= 140f;
				
				// Reverse speed is held at zero, and there is no upper limit.
				if( percent < 0 )
				{
					percent = 0f;
				}
				
				needleHolder.transform.localEulerAngles = new Vector3(0f,0f,-percent);
			}
		}
	}
}
