using UnityEngine;

/// <summary>
/// Stands in for the analytics service: nothing is sent, each event is only logged.
/// </summary>
public class GoogleAnalytics {
	
	/// <summary>Logs the event as "Analytics: " followed by the event text.</summary>
	public static void LogEvent(string ev) {
		Debug.Log("Analytics: " + ev);
	}
}
