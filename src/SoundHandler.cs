/*
 * Plays the game's sound effects, one AudioSource per clip, made the first time that clip is used,
 * so a clip can be stopped again and different clips can overlap.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundHandler : MonoBehaviour {
	
	public static SoundHandler self;
	
	public AudioClip clip_pop;
	public AudioClip clip_button;
	public AudioClip clip_crash;
	public AudioClip clip_crash_2;
	public AudioClip clip_typewriter;
	public AudioClip clip_touch;
	public AudioClip clip_gear_up;
	public AudioClip clip_gear_down;
	public AudioClip clip_stall;
	public AudioClip clip_water_external;
	
	private Dictionary<AudioClip, AudioSource> sources = new Dictionary<AudioClip, AudioSource>();
	
	void Awake() {
		self = this;
	}
	
	/// <summary>
	/// true plays the clip from the start at the given volume, false stops it. A missing clip is
	/// silent.
	/// </summary>
	public static void playClip(AudioClip clip, bool play, float volume = 1f) {
		if(clip == null) {
			return;
		}
		AudioSource source;
		if(!self.sources.TryGetValue(clip, out source)) {
			source = self.gameObject.AddComponent<AudioSource>();
			source.clip = clip;
			self.sources.Add(clip, source);
		}
		if(play) {
			source.volume = volume;
			source.Play();
		} else {
			source.Stop();
		}
	}
}
