/*
 * The landing zone's trigger box. While something is inside it, LevelScript counts the plane as in
 * the exit area. cleanup removes every landing zone placed so far.
 */
using System.Collections.Generic;
using UnityEngine;

public class BoardingTriggers : MonoBehaviour {
	
	public GameObject[] beacons;
	
	private static List<BoardingTriggers> zones = new List<BoardingTriggers>();
	
	void Awake() {
		zones.Add(this);
	}
	
	void OnTriggerEnter(Collider other) {
		LevelScript.inExitArea = true;
		LevelScript.exitTrigger = gameObject;
	}
	
	void OnTriggerExit(Collider other) {
		LevelScript.inExitArea = false;
	}
	
	public void clearBeacons() {
		foreach(GameObject beacon in beacons) {
			beacon.SetActive(false);
		}
	}
	
	public static void cleanup() {
		foreach(BoardingTriggers zone in zones) {
			Destroy(zone.gameObject);
		}
		zones.Clear();
	}
}
