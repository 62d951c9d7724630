/*
 * The game camera. In menu mode it stays where it is; during a level it eases toward the chase
 * target (or the fixed spot when doFixedCam is set) at the plane's chaseOverride rate and looks at
 * camLookTarget while that is set. gotoIntroPosition returns it to where it stood at start.
 */
using UnityEngine;

public class CameraFollow2D : MonoBehaviour {
	
	public static CameraFollow2D self;
	public static bool doFixedCam = false;
	
	public bool menumode = true;
	public GameObject camPosTarget;
	public Transform camPosFixed;
	public Transform camLookTarget;
	
	private Vector3 introPosition;
	private Quaternion introRotation;
	
	void Awake() {
		self = this;
		introPosition = transform.position;
		introRotation = transform.rotation;
	}
	
	void LateUpdate() {
		if(!menumode) {
			follow(Time.deltaTime * Motorcycle_Controller.self.chaseOverride);
		}
	}
	
	private void follow(float amount) {
		Transform chase = doFixedCam ? camPosFixed : camPosTarget.transform;
		transform.position = Vector3.Lerp(transform.position, chase.position, amount);
		if(camLookTarget != null) {
			transform.LookAt(camLookTarget);
		}
	}
	
	public static void instantUpdate() {
		self.follow(1f);
	}
	
	public static void gotoIntroPosition() {
		self.transform.position = self.introPosition;
		self.transform.rotation = self.introRotation;
	}
}
