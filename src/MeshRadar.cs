/*
 * Draws a radar that turns with the plane's heading and places one marker per registered target.
 * targetList and texes are parallel static lists in which index i holds a target and its marker,
 * so register and remove must change both lists at the same index. Markers are joined in the order
 * they were registered, and each line points toward the marker of the next target.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MeshRadar : MonoBehaviour
{
	public static float boundaryScalar = 0.4f;
	public static float dotScale = 0.05f;
	public static List<GameObject> texes = new List<GameObject>();
	public static List<GameObject> targetList = new List<GameObject>();
	private static GameObject theFinish = null;
	public static int frameCount = 0;
	
	public Material mat_yellow;
	public Material mat_green;
	public Material mat_white;
	public Material mat_red;
	public Material mat_grey;
	
	public static Vector2 staticPosition;
	
	private Rect defaultRect;
	public static MeshRadar self;
	public GameObject planeOverlay;
	public GameObject needleBit;
	public GameObject otherNeedleBit;
	
	void	Start( )
	{
		self = this;
	}
	void Awake( )
	{
		self = this;
	}
	void Update( )
	{
		if( Motorcycle_Controller.goodToGo )
		{
			// The disc rotates by the plane's yaw while planeOverlay is held at zero world
			// rotation. The needles point along the vector from the end point to the plane.
			transform.localEulerAngles = new Vector3(0,0,Motorcycle_Controller.self.body.transform.eulerAngles.y);
			planeOverlay.transform.eulerAngles = new Vector3(0,0,0);
			Vector3 dirtyVector = Motorcycle_Controller.self.body.transform.position - AirportManager.currentEndPoint.transform.position;
			float rot = Mathf.Atan2(dirtyVector.z,dirtyVector.x) * Mathf.Rad2Deg;
			needleBit.transform.localEulerAngles = new Vector3(0,0,rot);
			otherNeedleBit.transform.localEulerAngles = new Vector3(0,0,rot);
			
			// Level 20 hides both needles, and clearTargets shows them again.
			if( LevelManager.currentLevelID == 20 && needleBit.gameObject.activeSelf )
			{
				needleBit.gameObject.SetActive(false);
				otherNeedleBit.gameObject.SetActive(false);
			}

			for( int c = 0; c < targetList.Count; c ++ )
			{
				if( targetList[c] != null )
				{
					Vector2 charVec = new Vector2(Motorcycle_Controller.self.body.position.x,Motorcycle_Controller.self.body.position.z );
					Vector2 vec = new Vector2(targetList[c].transform.position.x,targetList[c].transform.position.z ) - charVec;
					// Dividing by 120 maps 120 world units to the radar edge. Longer vectors are
					// clamped to length 1.
					vec /= 120f;
					
					//FINE normalize it!
					if( vec.magnitude > 1f )
					{
						vec = vec.normalized;
					}
					else
					{
					}
					// Sine easing compresses the far range. For a target 60 units away, 0.5
					// becomes 0.707, then 0.283 after boundaryScalar.
					vec *= Mathf.Sin( vec.magnitude * Mathf.PI/2f );
					
					vec *= boundaryScalar;
					try
					{
						// The last target, or the finish, is drawn as a point slightly further
						// forward than the lines.
						if( c >= targetList.Count- 1 || targetList[c] == theFinish )
						{
							texes[c].transform.localPosition = new Vector3(vec.x,vec.y,-0.12f); //iffy could be on each other.
						}
						else
						{
							Vector3 fromPoint = new Vector3(vec.x,vec.y,0f);
							// This reads the next marker's position from before this loop updates
							// it, which means last frame's position, or the (0,0,-0.04) it was
							// registered with.
							Vector3 lookPoint = new Vector3(texes[c+1].transform.localPosition.x,texes[c+1].transform.localPosition.y,0f);
							texes[c].transform.localPosition = fromPoint + new Vector3(0f,0f,-0.1f); //iffy could be on each other.
							
							float rotPoint = Mathf.Atan2(lookPoint.y-fromPoint.y,lookPoint.x-fromPoint.x) * Mathf.Rad2Deg;
							texes[c].transform.localEulerAngles = new Vector3(0,0,rotPoint);
							float magn = (lookPoint-fromPoint).magnitude;
							// Stretches the line along x so that it reaches the next marker.
							texes[c].transform.localScale = new Vector3( magn*20f, 0.25f, 1f ) * dotScale;
							// Markers more than four entries from the end are hidden, and nothing
							// in this class shows them again.
							if( c < targetList.Count-4 )
							{
								texes[c].renderer.enabled = false;
							}
						}
					}
					catch
					{
						// An exception while placing a marker, such as texes being shorter than
						// targetList, shows a toast, and the loop carries on with the next target.
						Persistent.Toast( "Radar error" );
					}
					
				}
			}
		}
		frameCount ++;
	}

	public static void registerTarget( GameObject inObj, bool forceGreen = false, bool forceWhite = false, bool forceRed = false, bool forceGrey = false, bool forceForward = false  )
	{
		if( self == null )
		{
			// Finds the radar through Persistent when a target is registered before Start or Awake
			// has run.
			self = Persistent.self.radar_quad.GetComponent<MeshRadar>();
		}
		if( self != null )
		{
			GameObject keepSafe;
			if( forceForward )
			{
				 // The finish uses a sphere marker and every other target uses a line.
				 keepSafe = PoolManager.make("radarsphere");
			}
			else
			{
				 keepSafe = PoolManager.make("radarline");
			}
			keepSafe.transform.parent = self.transform;
			targetList.Add(inObj);
			texes.Add(keepSafe);

			if(forceForward)
			{
				theFinish = inObj;
			}
			keepSafe.transform.localPosition = new Vector3( 0,0,-0.04f );
			keepSafe.transform.localScale = new Vector3( 1,1,1 )*dotScale;
			keepSafe.transform.localEulerAngles = new Vector3( 0f,0f,0f );
		}
	}
	public static void removeTarget( GameObject inObj )
	{
		if( inObj != null )
		{
			// IndexOf finds the first match, so a target registered twice needs two removals.
			int index = targetList.IndexOf(inObj);
			if( index > -1 )
			{
				GameObject texy = texes[index];
				if( texy != null )
				{
					UnityEngine.Object.Destroy(texy);
				}
				targetList.RemoveAt(index);
				texes.RemoveAt(index);
			}
		}
	}
	
	public static void clearTargets()
	{
		frameCount = 0;
		if( self != null )
		{
			if( self.needleBit != null )
			{
				self.needleBit.gameObject.SetActive( true );
			}
			if( self.otherNeedleBit != null )
			{
				self.otherNeedleBit.gameObject.SetActive( true );
			}
		}
		if( targetList != null )
		{
			// Going backwards keeps RemoveAt from shifting entries that have not been visited yet.
			for( int c = targetList.Count-1; c >= 0; c -- )
			{
				removeTarget( targetList[c] );
			}
		}
		targetList = new List<GameObject>();
		texes = new List<GameObject>();
	}
}
