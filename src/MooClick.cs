/*
 * Turns raycasts from touches or the left mouse button into two signals for one collider: a
 * continuous held-over test and a one-shot click. The collider comes from initialise, called by
 * Start with the object's own collider or from outside. anyFingersOver reports whether a pointer
 * is on the collider and, on a hit, stores the hit point as a centred fraction of the collider's
 * bounds in lastXPos and lastYPos. clicked is meant to be polled once per frame; it ignores input
 * until it has seen one call with nothing held over, then tracks press-inside and release. Each
 * click starts a cooldown that Update counts down frame by frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MooClick : MonoBehaviour {

    /// <summary>
    /// Click cooldown length in frames; clicked refuses clicks while the timer is anywhere from 20
    /// down to 0.
    /// </summary>
    int clickTimerMax = 20;

    public bool runOnGui;
    private Collider touchCollider;
    private bool initialised;
    private int clickTimer;
    private RaycastHit hitInfo;
    /// <summary>
    /// Finger ids that touched the collider; such a finger still counts as over it after sliding
    /// off, until its touch ends or is cancelled.
    /// </summary>
    private List<int> validFingers = new List<int>();

    public float lastXPos;
    public float lastYPos;

    // Use this for initialization
    void Start()
    {
        // Start only looks for a collider on this object when initialise has not already been
        // called from outside.
        if (!initialised)
        {
            Collider myCollider = gameObject.GetComponent<Collider>();
            if (myCollider != null)
            {
                initialise(myCollider);
            }
        }
    }
    public void initialise(Collider inCollider)
    {
        touchCollider = inCollider;
        initialised = true;
    }
    // Update is called once per frame
    void Update()
    {
        // Counts the cooldown down and stops at -1, the value clicked treats as ready; the timer
        // starts at 0, so the first Update after initialising makes it ready.
        if (initialised && clickTimer > -1)
        {
            clickTimer--;
        }
    }
    bool wasDownInside = false;
    int lastNumTouches = 0;
    bool had_period_where_no_fingers_down = false;



    public bool anyFingersOver()
    {
        // The touch path is used on mobile players or whenever any touch exists; otherwise the
        // mouse path is used.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer || Input.touchCount>0)
        {
            foreach (Touch t in Input.touches)
            {
                // Live touches are raycast; an ended or cancelled touch only drops its finger id.
                if (t.phase != TouchPhase.Canceled && t.phase != TouchPhase.Ended)
                {
                    Ray myRay = MooCam.cam.ScreenPointToRay(new Vector3(t.position.x, t.position.y));
                    if (Physics.Raycast(myRay, out hitInfo) && hitInfo.collider == touchCollider)
                    {
                        LastTouch.lastTouch = 0;
                        calculateHitInfo(hitInfo);

                        if (!validFingers.Contains(t.fingerId))
                        {
                            validFingers.Add(t.fingerId);
                        }

                        // Returns at the first matching finger, so ended fingers later in the list
                        // are only removed by a later call.
                        return true;
                    }
                    // A finger that hit the collider earlier still counts although its ray now
                    // misses; lastXPos and lastYPos keep the last hit values.
                    if (validFingers.Contains(t.fingerId))
                    {
                        return true;
                    }
                }
                else if (validFingers.Contains(t.fingerId))
                {
                    validFingers.Remove(t.fingerId);
                }
            }
        }
        else
        {
            // With no touches the finger list is emptied so stale ids cannot keep the collider
            // held.
            if (validFingers.Count > 0)
            {
                validFingers.RemoveRange(0, validFingers.Count);
            }
            if (Input.GetMouseButton(0))
            {
                Ray myRay = MooCam.cam.ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(myRay, out hitInfo))
                {
                    if (hitInfo.collider == touchCollider)
                    {
                        calculateHitInfo(hitInfo);
                        return true;
                    }
                }
            }
        }
        return false;
    }

    public bool clicked()
    {
        if (touchCollider == null)
        {
            return false;
        }
        // Until one call finds nothing held over the collider, every call returns false, so a
        // press already in progress when polling starts cannot become a click.
        if (!had_period_where_no_fingers_down)
        {
            had_period_where_no_fingers_down = !anyFingersOver();
        }
        else
        {

            // While the cooldown runs, clicks are refused and any press in progress is forgotten.
            if (clickTimer > -1)
            {
                wasDownInside = false;
                return false;
            }
            // On mobile a click is a drop in touch count after some touch was over the collider.
            // Example: one finger held on it leaves lastNumTouches at 1; when it lifts,
            // numberOfTouches is 0, 1 > 0, and the click fires.
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                bool canAccept = true;
                int numberOfTouches = Input.touches.Length;


                foreach (Touch t in Input.touches)
                {
                    Ray myRay = MooCam.cam.ScreenPointToRay(new Vector3(t.position.x, t.position.y));

                    if (Physics.Raycast(myRay, out hitInfo))
                    {           
                        if (hitInfo.collider == touchCollider)
                        {
                            canAccept = false;
                        }
                    }
                }

                if (!canAccept) wasDownInside = true;

                // This runs before canAccept clears wasDownInside, so the frame in which the
                // finger lifts, when no touch hits any more, still counts.
                if (wasDownInside && lastNumTouches > numberOfTouches)
                {

                    wasDownInside = false;
                    lastNumTouches = numberOfTouches;
                    clickTimer = clickTimerMax;
                    return true;
                }
                if (canAccept)
                {
                    wasDownInside = false;
                }
               lastNumTouches = numberOfTouches;
            }
            else
            {
                // The mouse path needs both the press and the release over the collider; moving
                // off it or hitting nothing in between cancels the press.
                Ray myRay = MooCam.cam.ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(myRay, out hitInfo))
                {
                    if (hitInfo.collider == touchCollider)
                    {
                        if (Input.GetMouseButtonDown(0))
                        {
                            wasDownInside = true;
                        }

                        if (Input.GetMouseButtonUp(0))
                        {

                            if (wasDownInside)
                            {
                                wasDownInside = false;
                                clickTimer = clickTimerMax;
                                return true;
                            }
                            wasDownInside = false;
                        }
                    }
                    else
                    {
                        wasDownInside = false;
                    }
                }
                else
                {
                    wasDownInside = false;
                }
            }
            return false;
        }
        return false;
    }
    /// <summary>
    /// Maps the hit point to its place in the collider's world bounds on x and y, centred on zero
    /// so the edges give -0.5 and 0.5. Example: bounds x from 2 to 6 and hit x 5 give (5 - 2) / 4 -
    /// 0.5 = 0.25. Depth is ignored.
    /// </summary>
    void calculateHitInfo(RaycastHit hitInfo)
    {


        float min_x = hitInfo.collider.bounds.min.x;
        float max_x = hitInfo.collider.bounds.max.x;

        float min_y = hitInfo.collider.bounds.min.y;
        float max_y = hitInfo.collider.bounds.max.y;

        float x = hitInfo.point.x;
        float y = hitInfo.point.y;

        float width = max_x - min_x;
        float height = max_y - min_y;

        x -= min_x;
        y -= min_y;

        float percent_x = x / width;
        float percent_y = y / height;

        percent_x -= 0.5f;
        percent_y -= 0.5f;

        percent_x *= 1f;
        percent_y *= 1f;

        lastXPos = percent_x;
        lastYPos = percent_y;

    }

}
