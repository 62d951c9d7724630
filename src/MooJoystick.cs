/*
 * Drives an on-screen stick knob from its MooClick touch area and, when tilt control is on, from
 * the device accelerometer. FixedUpdate samples the accelerometer into fields, and Update turns
 * touches and tilt into xPos and yPos, the knob's local position, which pos exposes doubled. A
 * free stick measures drags from where the finger landed and springs back to centre on release. A
 * verticalOnly stick ignores tilt, follows the finger's height relative to offsetY, which it never
 * updates, and keeps its value when released.
 */
using UnityEngine;

public class MooJoystick : MonoBehaviour
{

	public MooClick myClick;
	public GameObject innerBit;

	public bool verticalOnly;
	private bool down;
    private bool lastDown;

	private float xPos;
	private float yPos;

	public float offsetX;
	public float offsetY;

    private float inputAccelX;
	private float inputAccelY;
    private float inputAccelZ;

    private bool lastTiltEnabled;








	// Use this for initialization
	void Start ()
    {
		myClick = GetComponent<MooClick>();
	}

	/// <summary>
	/// The internal range is about -0.5 to 0.5 and pos scales it by 2, so xPos 0.25 reads as 0.5
	/// and setting 1 stores 0.5.
	/// </summary>
	public Vector2 pos
	{
		get
		{
			return new Vector2(xPos * 2, yPos * 2);

		}
		set
		{
			xPos = value.x * .5f;
			yPos = value.y * .5f;
		}
	}

	public void pushup(bool halfWay = false)
	{
		if (halfWay)
		{
			yPos = .25f;
		}
		else
		{
			yPos = .5f;
		}

	}

	/// <summary>
	/// A vertical-only stick rests at the bottom, yPos -0.5 or pos.y -1; a free stick rests
	/// centred.
	/// </summary>
	public void reset()
	{
	    if (verticalOnly)
	    {
	        yPos = -.5f;
            
	    }
	    else
	    {
	        yPos = 0;
	    }
	    xPos = 0;
	}

    void FixedUpdate()
    {
        if (!verticalOnly)
        {
            if (ControlHandler.tilt_enabled)
            {
                inputAccelX = Input.acceleration.x;
                inputAccelY = Input.acceleration.y;
                inputAccelZ = Input.acceleration.z;

                
            }

        }
        
    }

	void Update ()
	{

		if (myClick != null && innerBit != null)
		{
			down = myClick.anyFingersOver();

			if (down && !lastDown)
			{
				if (!verticalOnly)
				{
					offsetX = myClick.lastXPos;
					offsetY = myClick.lastYPos;
				}
			}

			if (down)
			{
				// A free stick skips the frame the finger lands, when the offset was just
				// recorded, so the knob does not jump; a vertical stick moves at once.
				if (lastDown || (!lastDown && verticalOnly))
				{
					float multiple = 1;

					// Free-stick drags are tripled before clamping: a drag of 0.1 of the area's
					// width moves the knob 0.3.
					if (!verticalOnly)
					{
						multiple = 3;
					}

					float x = myClick.lastXPos - offsetX;
					float y = myClick.lastYPos - offsetY;

					x *= multiple;
					y *= multiple;

					x = Mathf.Clamp(x, -.5f, .5f);
					y = Mathf.Clamp(y, -.5f, .5f);


					xPos = x;
					yPos = y;

					if (verticalOnly)
					{
						x = 0;
						xPos = 0;
					}
				}
			}


            

            float tiltY = 0;
            float tiltX = 0;

		    if (ControlHandler.tilt_enabled && !verticalOnly)
		    {
		        float doubleTiltResponseX = 2.48f;
		        if (Motorcycle_Controller.self!=null && Motorcycle_Controller.self.onGround)
                {
                    doubleTiltResponseX *= .5f;
                }
                

                float doubleTiltResponseY = 1.4f;
                float backwardForwardTiltResponse = 1.0f;


                // Forward tilt: a positive z reading counts as fully tipped, accY -1. Below -0.74,
                // tiltY = (accY + 0.74) / 0.26 * 0.5, so -1 gives -0.5. Otherwise accY is capped
                // at 0 and tiltY = (0.74 + accY) / 0.74 * 0.5 * 1.4, so 0 gives 0.7 and -0.37
                // gives 0.35; exactly -0.74 gives 0.
                float accY = inputAccelY;

                float flat = .74f;

                if (inputAccelZ > 0)
                {
                    accY = -1;
                }

				if (accY < -flat)
				{
				    float responseRange = 1 / (1 - flat);
				    tiltY = (accY + flat) * responseRange;
					tiltY *= backwardForwardTiltResponse * .5f;
				}
                
                
				float flat2 = .74f;

                if (accY > 0) accY = 0;

				if (accY > -flat2)
				{
				    float isFlat = flat + accY;
					float responseRange = Mathf.Abs(1 /flat);
					tiltY = isFlat * responseRange * .5f;
					tiltY *= doubleTiltResponseY;
				}



                // Sideways readings within 0.05 of zero are ignored; otherwise tiltX = accX * 0.5
                // * 2.48, with 2.48 halved on the ground, so 0.3 gives 0.372 in the air.
                if (Mathf.Abs(inputAccelX) > .05f)
                {
                    tiltX = inputAccelX * 1.0f * .5f;
                }

				if (tiltY != 0)
				{
				   
					if (tiltY < -1) tiltY = -1;
					if (tiltY > 1) tiltY = 1;

					// Eases toward the clamped tilt by deltaTime * 8.444 of the gap, about 0.14
					// per frame at 60 frames a second; tilt can push the knob to ±1, past the ±0.5
					// touch range.
					yPos += (tiltY-yPos)*Time.deltaTime*8.444f;
				}
				if (tiltX != 0)
				{
				    tiltX *= doubleTiltResponseX;

					if (tiltX < -1) tiltX = -1;
					if (tiltX > 1) tiltX = 1;

					xPos += (tiltX - xPos) * Time.deltaTime*8.444f;


				}
			}

			if (!down && !verticalOnly)
			{
				// A released free stick closes a tenth of the gap to centre each frame, only on
				// axes with no tilt input.
				if (tiltX == 0)
					xPos += (0 - xPos) / 10;
				if (tiltY == 0)
					yPos += (0 - yPos) / 10;
			}

			if (verticalOnly)
			{
				yPos = Mathf.Clamp(yPos, -.45f, .4f);
			}


			innerBit.transform.localPosition = new Vector3(xPos, yPos, innerBit.transform.localPosition.z);

		    // When tilt is switched on, the knob is hidden and this object's collider disabled, so
		    // touch input stops while tilt steers; switching it off restores both.
		    if (lastTiltEnabled != ControlHandler.tilt_enabled && !verticalOnly)
		    {
		        innerBit.renderer.enabled = !ControlHandler.tilt_enabled;
		        collider.enabled = !ControlHandler.tilt_enabled;
		    }

            lastTiltEnabled = ControlHandler.tilt_enabled;
			lastDown = down;
		}

        

	}


}
