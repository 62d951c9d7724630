/*
 * Copies the target's world rotation onto this object each frame; with no target it does nothing.
 */
using UnityEngine;

public class CopyCat : MonoBehaviour {
		
	public Transform target;
	
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		if(target) {
			transform.rotation = target.transform.rotation;
		}
	}
}
