/*
 * Base click handler: each frame it polls the required MooClick and, on a click, routes myString
 * either to ControlHandler for names starting "global_" or up the parent chain to the nearest
 * MooMenu.
 */
using UnityEngine;

[RequireComponent(typeof(MooClick))]
public class MooButton : MonoBehaviour {

    public bool hideIngamePanel = false;	
	public bool isDebug = false;
    [HideInInspector]
	public string functionString = "buttonPressed";
	public MooClick myClick;
	public string myString;
	
	// Use this for initialization
	public virtual void Start () {
		// Debug buttons are destroyed unless Persistent.debugButtons is set, and myClick stays
		// null so Update does nothing for them.
		if(isDebug && !Persistent.debugButtons)
		{
			Destroy(gameObject);
		}
		else
		{
			myClick = GetComponent<MooClick>();
		}
		
	}
	
	// Update is called once per frame
	public virtual void Update () {
		if(myClick != null && myClick.clicked())
		{
            performClick();
		}
	}
    public virtual void performClick() {
        if (myString.IndexOf("global_") == 0)
        {
            ControlHandler.buttonPressed(myString);
        }
        else
        {
            sendUpwards(gameObject, myString);
        }
    }
	
	/// <summary>
	/// -666 means no int was given, and performClick never passes one, so the string is sent.
	/// SendMessage calls functionString on each component of the first ancestor with a MooMenu, and
	/// DontRequireReceiver avoids an error if none defines it.
	/// </summary>
	private void sendUpwards(GameObject go, string buttonString, int intVal = -666)
	{
		if(go !=  null)
		{
			if(go.GetComponent<MooMenu>())
			{
				if(intVal == -666)
				{
					go.SendMessage(functionString, buttonString, SendMessageOptions.DontRequireReceiver);
				}
				else
				{
					go.SendMessage(functionString, intVal, SendMessageOptions.DontRequireReceiver);
				}	
			}
			else if(go.transform.parent != null)
			{
				sendUpwards(go.transform.parent.gameObject, buttonString);	
			}
			else
			{
				Debug.Log("message went nowhere: " + buttonString);	
			}
		}
	}
}
