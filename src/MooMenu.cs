/*
 * Base class for menus, which move through four states: down, popping up, up and popping down.
 * popUp and popDown start a scale tween, or snap the scale when doAnimation is off, and Update
 * finishes each transition once the scale reaches 1 or 0, calling didPopUp or didPopDown.
 * Subclasses put per-frame logic in safeUpdate and safeFixedUpdate, which run only while up. A
 * menu stays active only after MooManager has marked it through set_popped_by_manager.
 */
using System;
using UnityEngine;

public class MooMenu : MonoBehaviour
{
	public enum stateType
	{
		state_down, popping_up, state_up, popping_down
		
	}
	protected GameObject clickGuard;
    private MooAdvertButton adHolder;
    public bool adHolderWideAdvert;
	public bool topBanner;
	public bool botomBanner;
	private bool popped_up_by_menu_manager;
	public stateType state;
	/// <summary>
	/// Menu name to return to on back; MooManager overwrites it when it shows this menu.
	/// </summary>
	public string lastOpenedBy = "moo_intro";

	public static bool doAnimation = false;
	float scaleSpeed = 8;


	public void set_popped_by_manager()
	{
		popped_up_by_menu_manager = true;
	}

	public void Start()
	{
        
	    checkForClickGuard();
		safeStart();
	}

    /// <summary>
    /// Finds children named clickguard and adholder, ignoring case; with several, the last wins.
    /// The click guard's x scale is 2 when fully shown and 0 before its animation.
    /// </summary>
    void checkForClickGuard()
    {
		foreach (Transform t in gameObject.transform)
        {
            if (t.name.ToLower() == "clickguard")
            {
				clickGuard = t.gameObject;
                
				if (doAnimation)
				{
					clickGuard.transform.localScale = new Vector3(0,1,1);
				}
				else
				{
					clickGuard.transform.localScale = new Vector3(2,1,1);
				}
            }
            if (t.name.ToLower() == "adholder")
            {
                adHolder = t.gameObject.GetComponent<MooAdvertButton>();
            }
        }
    }
    /// <summary>
    /// Tween values run from 0 to 200 and are divided by 100, giving an x scale from 0 to 2.
    /// </summary>
    void callback_clickguard(float inVal)
    {
		if(clickGuard)
			clickGuard.transform.localScale = new Vector3(inVal/100,1,1);
    }

	public virtual void safeStart()
	{
	}

	public virtual void buttonPressed(string inString)
	{

        if (inString == "moregames")
        {
            GoogleAnalytics.LogEvent("MoreGames button Click:" + LevelManager.currentLevelID);
            //to get your player id go to the developer console on play and login on the developer account and copy it from the url
            Application.OpenURL("https://play.google.com/store/apps/developer?id=veldevan+Games");
        }

	}
	void clearTweenie()
	{
		if (lastTweenie != null)
		{
			GameObject.Destroy(lastTweenie.gameObject);
		}
	}

	Tweenie lastTweenie;
	public void tweenMe(float start, float end)
	{
		clearTweenie();
		if (doAnimation)
		{
			lastTweenie = Tweenie.makeTweenie();
			// Values are multiplied by 100 here and divided back in scaleCallback, so a tween from
			// 0 to 1 runs as 0 to 100.
			lastTweenie.tween(start * 100, end * 100, new Tweenie.callBackMethod(scaleCallback), false, scaleSpeed, string.Empty, true);
		}
		else
		{
			// Without animation the menu jumps to full size, and the next Update sees scale 1 and
			// moves it to up.
			transform.localScale = new Vector3(1, 1, 1);
		}
	}

	public void scaleCallback(float inScale)
	{
		transform.localScale = new Vector3(inScale / 100, inScale / 100, 1);
	}

	public void Update()
	{
		// Any menu activated without MooManager switches itself off on its next frame.
		if (!popped_up_by_menu_manager)
		{
			gameObject.SetActive(false);
		}

		if (state == stateType.popping_up)
		{
			float scaleX = getScale().x;
			float scaleY = getScale().y;

			// Values past 0.99 snap to 1 so the transition ends without waiting for an exact
			// float.
			if (scaleX > .99f)
			{
				scaleX = 1;
			}
			if (scaleY > .99f)
			{
				scaleY = 1;
			}

			setScale(scaleX, scaleY);
			if (scaleX == 1 && scaleY == 1)
			{
				state = stateType.state_up;
				didPopUp();
			}
		}
		if (state == stateType.popping_down)
		{
			float scaleX = getScale().x;
			float scaleY = getScale().y;

			if (scaleX < .01f)
			{
				scaleX = 0;
			}
			if (scaleY < .01f)
			{
				scaleY = 0;
			}

			setScale(scaleX, scaleY);

			if (scaleX == 0 && scaleY == 0)
			{
				state = stateType.state_down;
				MooManager.menu_did_close(this);
				didPopDown();
			}
		}
		if (state == stateType.state_up)
		{
			safeUpdate();
		}

		
	}

	public virtual void safeUpdate()
	{
		Debug.Log("unhandled safeupdate "+name);
	}

	void FixedUpdate()
	{
		if (state == stateType.state_up)
		{
			safeFixedUpdate();
		}
	}
	public virtual void safeFixedUpdate()
	{

	}

	public void setScale(float inX, float inY)
	{
		transform.localScale = new Vector3(inX, inY, 1);
	}
	public Vector2 getScale()
	{
		return new Vector2(transform.localScale.x, transform.localScale.y);
	}

	public virtual void didPopUp()
	{
		clearTweenie();
	}

	public virtual void didPopDown(bool forced = false)
	{
		// A forced pop-down sets state_down before calling here, so this log only comes from calls
		// made in another state.
		if (state != stateType.state_down)
		{
			Debug.Log("didPopdown "+name);
		}
		
		gameObject.SetActive(false);
		clearTweenie();
	}
	public virtual void popUp()
	{
		// Only a menu that is down or going down reacts; one already up or rising is left as it
		// is.
		if (state == stateType.popping_down || state == stateType.state_down)
		{

            if (!clickGuard)
            {
                checkForClickGuard();
            }
            if (clickGuard)
            {

               

                if (doAnimation)
                {
                    clickGuard.transform.localScale = new Vector3(0, 1, 1);
                    Tweenie.makeTweenie().tween(0, 200, new Tweenie.callBackMethod(callback_clickguard), true, 4, "clickguard:" + name, true);
                }
                else
                {
                    clickGuard.transform.localScale = new Vector3(2, 1, 1);
                }
            }

            if (adHolder)
            {
                adHolder.updateAdvert(this.adHolderWideAdvert);
            }

			updateAdMob();

		    state = stateType.state_down;

			clearTweenie();



			// Starting from scale 0 makes the tween, or the snap to 1, grow the menu from nothing.
			setScale(0, 0);
			state = stateType.popping_up;


			gameObject.SetActive(true);
			tweenMe(0, 1);
		}
	}

	public void updateAdMob()
	{


		if (!AdHandler.willAdvertShow)
		{
			AdHandler.hideAdvert();
		}
		else
		{
			// A top banner wins when both flags are set; with neither, or when adverts will not
			// show, the banner is hidden.
			if (topBanner)
			{
				AdHandler.showAdvert(true);
			}
			else
			if (botomBanner)
			{
				AdHandler.showAdvert(false);
			}
			else
			{
				AdHandler.hideAdvert();
			}
		}
	}

	public virtual void popDown(bool forced = false)
	{
		if (state == stateType.popping_up || state == stateType.state_up)
		{
			

			clearTweenie();
			state = stateType.popping_down;
			tweenMe(1, 0);
        }
		// A forced call ends in state_down and deactivates the menu at once, whatever state it was
		// in.
		if (forced)
		{
			state = stateType.state_down;
			didPopDown(forced);
		}
			

	}
}
