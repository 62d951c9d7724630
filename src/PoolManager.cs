using UnityEngine;

public static class PoolManager {
	
	/// <summary>
	/// A new instance of the named prefab from Resources.
	/// </summary>
	public static GameObject make(string name) {
		return (GameObject)Object.Instantiate(Resources.Load(name, typeof(GameObject)));
	}
}
