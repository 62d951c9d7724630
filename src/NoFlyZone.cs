/*
 * A no-fly zone's trigger box. The plane that enters it starts Motorcycle_Controller's countdown
 * to an out-of-bounds crash; leaving it stops the count.
 */
using UnityEngine;

public class NoFlyZone : MonoBehaviour {
	
	void OnTriggerEnter(Collider other) {
		Motorcycle_Controller.self.inNoFlyZone();
	}
	
	void OnTriggerExit(Collider other) {
		Motorcycle_Controller.self.outNoFlyZone();
	}
}
