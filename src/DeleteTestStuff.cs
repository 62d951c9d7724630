/*
 * Destroys its object unless a level was selected. Otherwise, on the first LateUpdate only, it
 * registers the level load, may start the timer immediately for IDs inside the time table, and
 * refills the time left.
 */
using UnityEngine;

public class DeleteTestStuff : MonoBehaviour {
	
	public bool timerImmediate;
		
	private bool didSet;
	
	void Start () {
		if(!LevelManager.has_selected_one_level) {
			Destroy(gameObject);
		}
	}
	
	private void LateUpdate() {
		if(!didSet) {
			didSet = true;
			LevelManager.RegisterLevelDidLoad();
			if(LevelManager.currentLevelID > -1 && LevelManager.currentLevelID < Motorcycle_Controller.timeArray.Length && timerImmediate) {
				LevelScript.start_timer_immediately = true;
			}
			Motorcycle_Controller.timeLeft = Motorcycle_Controller.timeAllowed;
		}
	}
}
