/*
 * Replaces the current scene with scene index 1 as soon as this component starts.
 */
using UnityEngine;
using System.Collections;

public class LoadingScript : MonoBehaviour
{
	bool calledLoad;
	int frameCount;
	AsyncOperation async;
	void Start( )
	{
		Application.LoadLevel(1);
	}
	IEnumerator asyncLoad( )
	{            
		async = Application.LoadLevelAdditiveAsync(1);
		Debug.Log("Async Progress: " + "Complete.");
		yield return async;
	}
}
