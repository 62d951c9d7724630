/*
 * Button for one upgrade: its label shows a price, a lock or a bought marker, and a click is
 * passed up the hierarchy as a message.
 */
using UnityEngine;

public class MooUpgradeButton : MooButton
{
	public bool isAvailable;
	public bool isAffordable;
	public bool isBought;

	public int hike;
	public int price;
	public int upgradeIndex;

	public MooSubText myText;

	string defaultValue = "defaultValue";

	public override void Start()
	{
		base.Start();
		findMyText();
	}

	void findMyText()
	{
	}
	
	public void overrideFuntions(string newFunction, int newIndex)
    {
        functionString = newFunction;
        upgradeIndex = newIndex;
    }
	public override void performClick()
	{
		// SendMessageUpwards calls the method named by functionString on this object and its
		// ancestors, passing this button so the receiver can read its index and price.
		SendMessageUpwards(functionString,this);
	}


	public void setAvailable(bool inAvailable, bool inAffordable, bool inBought, int inHike, int inPrice)
	{
		isAvailable = inAvailable;
		isAffordable = inAffordable;
		isBought = inBought;

		hike = inHike;
		price = inPrice;

		findMyText();

		// The values above are stored even when there is no label to update.
		if (myText == null)
		{
			Debug.Log("Skipping hidden button "+name);
			return;
		}

		if (inAvailable)
		{
			// The object name encodes the three flags, for example available_affordable_unbought.
			name = "available";
		}
		else
		{
			name = "unavailable";
		}
		if (inAffordable)
		{
			name += "_affordable";
		}
		else
		{
			name += "_unaffordable";
		}
		if (inBought)
		{
			name += "_bought";
		}
		else
		{
			name += "_unbought";
		}

		string myString = string.Empty;

		if (isBought)
		{
			myText.text = defaultValue;
		}
		else
		{
			if (isAvailable)
			{
				if (isAffordable)
				{
					myString += TT.blue("$") + TT.green(TT.formatLargeCurrency(price));
				}
				else
				{
					myString += TT.blue("$")+TT.red(TT.formatLargeCurrency(price));
				}
			}
			else
			{
				myString += TT.grey("Locked");
			}
			myText.text = myString;
		}
	}
}
