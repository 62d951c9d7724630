/*
 * Level-select button that shows and enforces whether its level is unlocked, reading saved
 * progress from PlayerPrefs. A level is unlocked when the saved levelMax is at least myID, a
 * zero-based index displayed as myID + 1, and a saved completed count above zero swaps the enabled
 * marker for a star. Update re-reads these keys about every quarter second and redraws only when
 * they change.
 */
using UnityEngine;

public class MooLevelButton : MooButton
{

	public MooSubText text_title;
	public MooSubText text_locked;
	public GameObject sub_enabled;
	public GameObject sub_disabled;
	public GameObject sub_star;

	public int myID = -1;

	int _lastNumAvailableLevels = 0;
	int _lastNumStars = 0;
	bool _isEnabled = false;
	bool _setOnce = false;
	float _nextUpdateTime = 0;



	public override void Start()
	{
		base.Start();
	}

	public override void performClick()
	{
        chooseLevel();
	}

    
	void chooseLevel()
	{
		SoundHandler.playClip(SoundHandler.self.clip_button, true);

		// An unlocked level stores myID in LevelManager.levelCache and shows Moo_VSelect in both
		// branches; a locked one gets a brief flash notice when hideIngamePanel is set, otherwise
		// a crash sound and a modal box whose OK returns to level select.
		if(hideIngamePanel)
		{
		    if (_isEnabled)
		    {
                LevelManager.levelCache = myID;
                Moo_VSelect.show();
		    }
		    else
		    {
                Instructor.flash("Not unlocked yet!");
		    }
            MooHud.hideIngamePanel();
		       
		}
		else
		{
		    if (_isEnabled)
		    {
                LevelManager.levelCache = myID;
                Moo_VSelect.show();
		    }
		    else
		    {
                SoundHandler.playClip(SoundHandler.self.clip_crash_2, true);
                MooManager.self.messageBoxOK("Locked!","Play the "+TT.blue("previous level")+" first!",backToLevelSelect);
		    }

		}

		updateValues(true);
	}

    void backToLevelSelect()
    {
        Moo_LevelSelectSimple.show();
    }


	public override void Update()
	{
		base.Update();

		if (Time.time > _nextUpdateTime + .25f)
		{
			_nextUpdateTime = Time.time;
			updateValues();
		}
	}

	void updateValues(bool force = false)
	{
		
		bool changed = force;

		if (_lastNumAvailableLevels != PlayerPrefs.GetInt("levelMax", 0))
		{
			changed = true;
		}

		if (_lastNumStars != PlayerPrefs.GetInt("completed_" + myID.ToString(), 0))
		{
			changed = true;
		}

		if (!_setOnce)
		{
			changed = true;
		}

		if (changed)
		{
			_setOnce = true;

			// Example: myID 2 with levelMax 2 gives an unlocked "Level 3"; with the default myID
			// -1 any saved levelMax unlocks it.
			_isEnabled = PlayerPrefs.GetInt("levelMax", 0) >= myID;


				
			sub_enabled.SetActive(_isEnabled);
			sub_disabled.SetActive(!_isEnabled);
			sub_star.SetActive(false);

			if (_isEnabled)
			{
			    if (PlayerPrefs.GetInt("completed_" + myID.ToString(), 0) > 0)
			    {
			        sub_enabled.SetActive(false);
			        sub_star.SetActive(true);
			    }

				
				text_title.text = TT.green(string.Format("Level {0}", TT.blue((myID + 1).ToString())));
				text_locked.text = TT.green("unlocked");
				
			}
			else
			{
				
				
				text_title.text = TT.grey(string.Format("Level {0}", TT.red((myID + 1).ToString())));
				text_locked.text = TT.red("locked");
			}
		}

		// Cached after every call, changed or not, so the next poll compares against current
		// values.
		_lastNumAvailableLevels = PlayerPrefs.GetInt("levelMax", 0);
		_lastNumStars = PlayerPrefs.GetInt("completed_" + myID.ToString(), 0);
	}
}
