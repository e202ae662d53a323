/*
 * Plays checkpoint or collectable clips on one AudioSource at fixed base volumes scaled by the
 * global effects volume; each call replaces the current clip.
 */
using UnityEngine;

public class SceneSounds : MonoBehaviour {
	
	public AudioClip checkpointClip;
	public AudioClip collectableClip;
	
	// Use this for initialization
	void Start () {
		asc = GetComponent <AudioSource>();
	}
	AudioSource asc;
	
	internal void playCheckpoint() {
		asc.volume = 0.35f * SoundControl.effectsVolume;
		asc.clip = checkpointClip;
		asc.Play();	
	}
	
	internal void playCollectable() {
		asc.volume = 0.45f * SoundControl.effectsVolume;
		asc.clip = collectableClip;
		asc.Play();
	}
}
