/*
 * Moves a value from start to end and hands it to a callback every frame. The whole tween takes
 * 1 / speed seconds of game time, or of fixed 0.02 s steps when it runs in real time, so it also
 * moves while the game is paused. It ends exactly on end and then removes itself if asked to.
 */
using UnityEngine;

public class Tweenie : MonoBehaviour {
	
	public delegate void callBackMethod(float value);
	
	private const float realFrameTime = 0.02f;
	
	private float current;
	private float target;
	private float rate;
	private callBackMethod callback;
	private bool realTime;
	private bool destroyOnEnd;
	private bool running = false;
	
	public static Tweenie makeTweenie() {
		return new GameObject("Tweenie").AddComponent<Tweenie>();
	}
	
	public void tween(float start, float end, callBackMethod cb, bool useRealTime, float speed, string tweenName, bool destroyWhenDone) {
		current = start;
		target = end;
		rate = Mathf.Abs(end - start) * speed;
		callback = cb;
		realTime = useRealTime;
		destroyOnEnd = destroyWhenDone;
		if(tweenName != string.Empty) {
			gameObject.name = "Tweenie:" + tweenName;
		}
		running = true;
	}
	
	void Update() {
		if(running) {
			current = Mathf.MoveTowards(current, target, rate * (realTime ? realFrameTime : Time.deltaTime));
			// Finishing before the callback keeps a callback whose object is gone from stalling the tween.
			if(current == target) {
				running = false;
				if(destroyOnEnd) {
					Destroy(gameObject);
				}
			}
			callback(current);
		}
	}
}
