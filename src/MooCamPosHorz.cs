/*
 * Pins the object's X position to a fraction of the screen width through MooCam.cam, keeping its
 * starting Y and Z.
 */
using UnityEngine;

public class MooCamPosHorz : MonoBehaviour {
	
	public float m_horzVal = 0.5f;
	public bool m_disableAfterStart = false;
	
	private float _startY;
	private float _startZ;
	
    public bool m_otherSide = false;
	void Start () {
	

		_startY = gameObject.transform.position.y;
		_startZ = gameObject.transform.position.z;

	}
	public bool tempDisable = false;
    int frameCount = 0;
	void FixedUpdate () {

        if (!tempDisable)
        {
            if (frameCount > -1)
            {
                if (frameCount % 20 == 0)
                {

                    // Example: m_horzVal 0.25 on a 1000-pixel-wide screen targets pixel 250, or
                    // 750 with m_otherSide. Placement runs on the first and every 20th fixed step,
                    // and with m_disableAfterStart the object is deactivated after the first.
                    float tmpVal = m_horzVal;
                    if (m_otherSide)
                    {
                        tmpVal = 1f - m_horzVal;
                    }
                    transform.position = new Vector3(MooCam.cam.ScreenToWorldPoint(new Vector3(Screen.width * tmpVal, 0, 0)).x, _startY, _startZ);
                    
                    if (m_disableAfterStart)
                    {
                        gameObject.SetActive(false);
                    }
                }
            }
        }
        else
        {
            // While tempDisable is set the mapping runs backwards, storing the object's current
            // screen fraction so placement resumes from there.
            Vector3 screenPos = MooCam.cam.WorldToScreenPoint(transform.position);
            m_horzVal = screenPos.x / Screen.width;
        }
        frameCount++;
	}
}
