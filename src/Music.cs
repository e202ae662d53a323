/*
 * Picks and plays the music track for the current chapter and the ambient loop, and sets their
 * volume from SoundControl levels and per-track factors. A chosen track stays locked across level
 * restarts; after eight starts it fades out and the lock is cleared so the next start picks again.
 * A new chapter always gets its list's first track, a repeat chapter a random one from its list.
 * Volume changes stop running fades first so they do not overwrite each other.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Music : MonoBehaviour {
	int current = 0;

	int changeMusicRestarts = 8;

	public AudioClip[] tracks;
	/// <summary>
	/// Track indices per chapter, indexed by chapter minus 1; chapter 2 starts with track 7, then
	/// picks 7 or 1.
	/// </summary>
	List<int[]> trackVars = new List<int[]>{
		new int[]{1,4,5, 6},
		new int[]{7, 1},
		new int[]{3,7},
		new int[]{2,4,5}
	};
	/// <summary>
	/// One factor per track index, so track 7 plays at 0.55 times the music volume.
	/// </summary>
	float[] volumes = new float[]{0.3f, 0.55f, 0.6f, 0.6f, 0.6f, 0.6f, 0.6f, 0.55f};
	AudioSource asc;
	bool lockMusic;
	int started = 0;
	int prevChapter = -1;
	int restartsMusicPlayed;
	
	// Use this for initialization
	void Start(){
		if(asc==null) init();
	}
	
	private void init(){
		asc = GetComponent<AudioSource>();
	}
	
	
	internal void updVolume(){
		if(restartsMusicPlayed == changeMusicRestarts) return; //don't change the volume on last restart
		if(asc==null) init();
		asc.volume = volumes[current]*SoundControl.musicVolume;
		
		aasc.volume = 0.63f * SoundControl.effectsVolume;
	}
	
	public AudioSource aasc;
	public AudioClip[] atracks;
	internal void playAmbient(int v=0) {
		updVolume();
		aasc.clip = atracks[v];
		aasc.Play();
	}

	internal void playMenuMusic() {
		//START MENU-MUSIC
		if(asc==null) init();
		
		StopAllCoroutines();
		play (0);
		restartsMusicPlayed = 0; //for sure not changing music after first level...
		
		updVolume();

		aasc.Stop();
		unmute();
	}

	internal void forceChangeMusic() {
		asc.Stop();
		lockMusic = false;
	}

	internal void onCarStart() {
		//START GAME MUSIC
		unmute();
		started++;
		// The first start only unmutes and keeps whatever music is already playing.
		if(started<2)return;
		
		int chapter = Globals.currentLevel.chapter;
		
		if(chapter!=prevChapter){
			lockMusic = false;
		}
		
		restartsMusicPlayed++;
		if(restartsMusicPlayed==changeMusicRestarts){
			lockMusic = false;
			
			// Counter now equals the limit, which makes updVolume leave the fading volume alone
			// until the next start picks a new track.
			StartCoroutine(fade());
			return;
		}
		
		if(lockMusic)return;
		
		if(chapter!=prevChapter)
			play(trackVars[chapter-1][0]);
		else
			play(trackVars[chapter-1][Mathf.FloorToInt(trackVars[chapter-1].Length*Random.value)]);
		
		restartsMusicPlayed = 0;
		prevChapter = chapter;
		lockMusic = true;
		
		StopAllCoroutines();
		updVolume();
		StartCoroutine(gain());
	}
	
	internal void mute()
	{
		asc.mute=true;
	}
	
	internal void unmute()
	{
		asc.mute=false;
	}
	
	internal void muffle()
	{
		StopAllCoroutines();
		updVolume();
		asc.volume *=0.75f;
	}

	/// <summary>
	/// Starts from silence and adds a tenth of the target every 1.5 s, reaching full volume 15 s
	/// after the start.
	/// </summary>
	private IEnumerator gain() {
		int steps=10;
		float volStep = asc.volume/steps;
		float time = 1.5f;
		asc.volume = 0;
		yield return new WaitForSeconds(time);
		for(int p=0;p<steps;p++){
			asc.volume += volStep;
			yield return new WaitForSeconds(time);
		}
	}

	private IEnumerator fade() {
		int steps=10;
		float volStep = asc.volume/steps;
		for(int p=0;p<steps;p++){
			asc.volume -= volStep;
			yield return new WaitForSeconds(1.5f);
		}
	}
	
	private void play(int v) {
		current = v;
		asc.clip = tracks[v];
		asc.Play();
	}
}
