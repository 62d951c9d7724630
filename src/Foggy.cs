/*
 * Turns fog on or off for just the camera it is attached to and restores the scene's fog setting
 * after that camera renders.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Foggy : MonoBehaviour {
	bool previousFogState;
	[SerializeField] bool enableFog = true;
	private void OnPreRender() 
	{
		previousFogState = RenderSettings.fog;
		RenderSettings.fog = enableFog;
	}
	private void OnPostRender() 
	{
		RenderSettings.fog = previousFogState;
	}
}
