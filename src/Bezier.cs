/*
 * One cubic Bezier curve of the level, through four control points. createBeziers places each
 * live curve's hoops at evenly spaced points along it (the ends left free), facing along the
 * curve, and numbers them in flying order: curve by curve in the order they woke up, from the
 * first control point to the last.
 */
using System.Collections.Generic;
using UnityEngine;

public class Bezier : MonoBehaviour {
	
	public Transform[] points;
	public int hoopCount;
	
	private static List<Bezier> curves = new List<Bezier>();
	private static List<GameObject> hoops = new List<GameObject>();
	
	void Awake() {
		curves.Add(this);
	}
	
	public static void createBeziers() {
		curves.RemoveAll(curve => curve == null);
		int id = 0;
		foreach(Bezier curve in curves) {
			for(int i = 0; i < curve.hoopCount; i++) {
				float t = (i + 1f) / (curve.hoopCount + 1f);
				GameObject hoop = PoolManager.make("hoop");
				hoop.transform.position = curve.getPoint(t);
				hoop.transform.forward = curve.getTangent(t);
				hoop.GetComponent<LoopScript>().init(id);
				hoops.Add(hoop);
				id++;
			}
		}
		LoopScript.highestId = id - 1;
	}
	
	public static void clearBeziers() {
		foreach(GameObject hoop in hoops) {
			Destroy(hoop);
		}
		hoops.Clear();
		curves.Clear();
	}
	
	private Vector3 getPoint(float t) {
		float u = 1f - t;
		return points[0].position * (u * u * u)
			+ points[1].position * (3f * u * u * t)
			+ points[2].position * (3f * u * t * t)
			+ points[3].position * (t * t * t);
	}
	
	private Vector3 getTangent(float t) {
		float u = 1f - t;
		return (points[1].position - points[0].position) * (3f * u * u)
			+ (points[2].position - points[1].position) * (6f * u * t)
			+ (points[3].position - points[2].position) * (3f * t * t);
	}
}
