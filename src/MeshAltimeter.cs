/*
 * Keeps the altimeter at a fixed screen-relative point and turns its needle by altitude each frame
 * while flying, but not on the back screen.
 */
using UnityEngine;


public class MeshAltimeter : MonoBehaviour
{
	public static MeshAltimeter self;
	public GameObject needleHolder;
	
	void Start( )
	{
		self = this;
	}
	static public void setPos( )
	{
		if( self != null )
		{
			self.transform.position = MooCam.cam.ScreenToWorldPoint(new Vector3(Screen.width*-1,Screen.height*0.666f,0.666f));
		}
	}
	void Update( )
	{
		if( !Persistent.inBackScreen && Motorcycle_Controller.goodToGo )
		{
			setPos();
			
			if( needleHolder != null )
			{
				// Four degrees per unit, clockwise, so altitude 10 gives -40. Only values above
				// 300, which come from negative altitude, are capped.
				float val = Motorcycle_Controller.altitude * -4f;
				if( val > 300f )
				{
					val = 300f;
				}
				needleHolder.transform.localEulerAngles = new Vector3(0f,0f,val);
			}
		}
	}
}
