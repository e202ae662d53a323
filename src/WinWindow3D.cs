/*
 * Shows the race result window. Start caches the AudioSource, hides the window and stores rest
 * positions. updateContent fills the window from Globals.lastRace, plays the win sound, starts
 * starsDrop, sets the next button's state and tweens everything in. oldBest is set by setOldTime
 * and compared before updateContent replaces it.
 */
using UnityEngine;
using System.Collections;

public class WinWindow3D : MonoBehaviour {

	public MeshRenderer[] stars;
	public ParticleSystem[] starsPS;
	public GameObject wheel;
	public Material starMat;
	public Material starEmptyMat;
	public AudioClip winSound;
	public AudioClip starSound;
	public TextMesh title;
	public TextMesh newBest;
	public TextMesh time;
	public TextMesh bestTime;
	public Material windowMat;
	public Material windowDisMat;

	public MeshRenderer[] btns;

	AudioSource audioSource;

	float origY;

	float[] borigZ = new float[3];

	void Start() {
		audioSource = GetComponent<AudioSource>();
		gameObject.SetActive(false);
		origY = transform.localPosition.y;
		for (int i=0;i<3;i++) borigZ[i] = btns[i].transform.localPosition.z;
	}

	int cburst = 1;
	int maxburst;
	float oldBest = int.MaxValue;


	public void setOldTime(float v) {
		// A value of -1 means no previous best, and int.MaxValue makes any finish time count as a
		// new best.
		if (v==-1) v = int.MaxValue;
		oldBest = v;
	}

	public void updateContent() {
		int starCount = Globals.lastRace.stars;
		int oldStarCount = Globals.lastRace.oldStars;

		// A hint appears when the level whose index equals levelsInChapter turns zero old stars
		// into some.
		if (Globals.currentLevel.ind==Globals.levelsInChapter && starCount!=0 && oldStarCount==0) {
			Globals.game.gui.showHintUp(1, string.Empty);
		}

		if (Globals.lastRace.pit == true) {
			wheel.SetActive(true);
		} else {
			wheel.SetActive(false);
		}

		if (Globals.lastRace.time<oldBest) {
			newBest.gameObject.SetActive(true);
		} else {
			newBest.gameObject.SetActive(false);
		}
		time.text = "Time:        "+Globals.fframesToTime(Globals.lastRace.time);
		bestTime.text = "Best time:  "+Globals.fframesToTime(oldBest);
		// It is printed and compared above, then replaced so the next result is measured against
		// this race's best.
		oldBest = Globals.lastRace.bestTime;

		if (audioSource==null) audioSource = GetComponent<AudioSource>();

		audioSource.PlayOneShot(winSound);

		if (starCount==0) {
			title.text = "FINISH!";
		}
		if (starCount==1) {
			title.text = "NOT BAD!";
		}    
		if (starCount==2) {
			title.text = "GOOD!";
		}
		if (starCount==3) {
			title.text = "AWESOME!";
		}
		if (starCount==4) {
			title.text = "GOLD WHEEL!";
		}

		// All four stars are emptied first, so lighting starts from a clean state.
		for (int i=0;i<4;i++) {
			stars[i].material = starEmptyMat;
		}

		// The drop starts from the first star and lights starCount stars.
		cburst = 0;
		maxburst = starCount;

		StartCoroutine(starsDrop());

		nextAvailability();

		for (int i=0;i<3;i++) {
			LeanTween.cancel(btns[i].gameObject);
			btns[i].transform.localPosition = new Vector3(btns[i].transform.localPosition.x, btns[i].transform.localPosition.y, borigZ[i] + 0.3f);
			LeanTween.moveLocalZ(btns[i].gameObject, borigZ[i], 1.5f + 0.5f*i).setEase(LeanTweenType.easeOutElastic).setUseEstimatedTime(true);
		}

		LeanTween.cancel(gameObject);
		transform.localPosition = new Vector3(transform.localPosition.x, origY + 6, transform.localPosition.z);
		LeanTween.moveLocalY(gameObject, origY, 1.0f).setEase(LeanTweenType.easeOutElastic).setUseEstimatedTime(true);
	}

	IEnumerator starsDrop() {
		// Star sounds play at 35% of the effects volume, and full effects volume returns after the
		// last star.
		audioSource.volume = 0.35f*SoundControl.effectsVolume;
		for (int i=cburst;i<maxburst;i++) {
			yield return new WaitForSeconds(0.5f);
			stars[i].material = starMat;
			audioSource.PlayOneShot(starSound);
			starsPS[i].Emit(30);
			// Every star except the fourth is turned by its start angle minus 90 degrees and
			// springs back to that start angle.
			if (i != 3) {
				Transform t = stars[i].gameObject.transform;
				float rotationStart = t.localRotation.eulerAngles.z;
				t.Rotate(0, 0, rotationStart-90);
				LeanTween.rotateZ(stars[i].gameObject, rotationStart, 1f).setEase(LeanTweenType.easeOutElastic);
			}
		}
		audioSource.volume = 1f*SoundControl.effectsVolume;
	}

	public void nextAvailability() {
		bool levelPossible = Globals.getLevelAvailability(Globals.cLevel+1);
		if (levelPossible) {
			btns[2].material = windowMat;
			// The button's name records whether next is enabled, alongside its material.
			btns[2].name = "NextBox";
		} else {
			btns[2].material = windowDisMat;
			btns[2].name = "NextBoxDis";
		}
	}

}
