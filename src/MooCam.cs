using UnityEngine;

public class MooCam : MonoBehaviour {

    public static MooCam self;

    public static Camera cam;
	// Use this for initialization
	void Start () {
	    if (self != null)
        {
            Debug.LogError("More than one MooCam in scene");
        }
        self = this;
        cam = GetComponent<Camera>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
