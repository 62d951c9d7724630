/*
 * Reads the device tilt each frame as two amounts from -1 to 1, reaching the limits at half a g
 * from level. Level is the device held at the angle MooJoystick treats as flat (y = -0.74). Without
 * a sensor the reading is zero, and so are both amounts.
 */
using UnityEngine;

public class TiltQuat : MonoBehaviour {
	
	public static TiltQuat self;
	
	public float xPos;
	public float yPos;
	
	private const float levelY = -0.74f;
	
	void Awake() {
		self = this;
	}
	
	void Update() {
		Vector3 acc = Input.acceleration;
		if(acc == Vector3.zero) {
			xPos = 0f;
			yPos = 0f;
			return;
		}
		xPos = Mathf.Clamp(acc.x * 2f, -1f, 1f);
		yPos = Mathf.Clamp((acc.y - levelY) * 2f, -1f, 1f);
	}
}
