using UnityEngine;

/// <summary>
/// Stands in for the native phone plugin: no native code runs. It keeps the wake lock's state
/// and logs each call.
/// </summary>
public class NativeTools {
	
	/// <summary>Whether the screen wake lock is held.</summary>
	public static bool wakeLock = false;
	
	/// <summary>Logs the message the game passes to the native side.</summary>
	public static void goNative(string message) {
		Debug.Log("NativeTools: goNative " + message);
	}
	
	/// <summary>Logs a simulated click; nothing is clicked.</summary>
	public static void simClick() {
		Debug.Log("NativeTools: simClick");
	}
	
	/// <summary>Takes the wake lock. Called often, so it logs only when the lock was not held.</summary>
	public static void setWakeLock() {
		if(!wakeLock) {
			wakeLock = true;
			Debug.Log("NativeTools: setWakeLock");
		}
	}
	
	/// <summary>Releases the wake lock; logs only when the lock was held.</summary>
	public static void clearWakeLock() {
		if(wakeLock) {
			wakeLock = false;
			Debug.Log("NativeTools: clearWakeLock");
		}
	}
	
	/// <summary>Logs the request; the native garbage collector is not run.</summary>
	public static void runGarbageCollector() {
		Debug.Log("NativeTools: runGarbageCollector");
	}
}
