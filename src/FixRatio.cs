/*
 * Stretches the object's Y scale with the screen aspect ratio, rebuilding it from the scale it had
 * at Start.
 */
using UnityEngine;

public class FixRatio : MonoBehaviour {

    float originalRatio;
    float originalY;
	// Use this for initialization
	void Start () {
        originalRatio = transform.localScale.y / transform.localScale.x;
        originalY = transform.localScale.y;
	}
	
	// Update is called once per frame
    int frameCount = 0;
	void Update () {
        if (frameCount % 5 == 0)
        {
            float curRatio = (float)Screen.width / Screen.height;

            // originalY / originalRatio equals the starting X scale, so start scale (2, 1) on
            // 1920×1080 gives Y = 2 × 1.78 ≈ 3.56.
            float newScaleY = originalY / originalRatio * curRatio;
            transform.localScale = new Vector3(transform.localScale.x, newScaleY, 1);
        }
	}
}
