/*
 * The current level's start and end points and the chosen plane.
 */
using UnityEngine;

public static class AirportManager {
	
	public static GameObject currentStartPoint;
	public static GameObject currentEndPoint;
	public static int selectedAirplaneId = 0;
}
