/*
 * Shows the results window after a race. updateData reads Globals.lastRace: it sets the heading by
 * star count and the race and best times, marks a new best and dims the stars earned before. It
 * then starts starsDrop, which reveals each earned slot every 0.5 s with a sound, a burst and a
 * bounce. Finally it enables Next if the next level can be played. setOldTime must run before
 * updateData; otherwise updateData compares against the best time stored by its previous call.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class WinWindow : MonoBehaviour {
    public Sprite emptyStar;
    public Sprite fullStar;
    public Sprite emptyCup;
    public Sprite fullCup;
    public Image[] starsImages;
    public AudioClip winSound;
    public AudioClip starSound;
    public Text title;
    public Text newBest;
    public GameObject oldBestCross;
    public Text time;
    public Text bestTime;
    public Button next;

    AudioSource audioSource;
    /// <summary>
    /// starsDrop reveals the slot indices from cburst up to, but not including, maxburst;
    /// updateData sets these to 0 and the star count.
    /// </summary>
    int maxburst;
    int cburst = 1;

    /// <summary>
    /// int.MaxValue stands for no previous best; setOldTime maps -1 to it.
    /// </summary>
    float oldBest = int.MaxValue;

    IEnumerator starsDrop() {
        // Effects play at 35% volume while the stars drop and return to full effects volume
        // afterwards.
        audioSource.volume = 0.35f*SoundControl.effectsVolume;
        for (int i = cburst; i < maxburst; i++) {
            yield return new WaitForSeconds(0.5f);
            // Slot 3 is the cup slot; the other slots are stars.
            starsImages[i].sprite = (i != 3) ? fullStar : fullCup;
            Color c = starsImages[i].color;
            c.a = 1f;
            starsImages[i].color = c;			
            audioSource.PlayOneShot(starSound);
            Burst b = starsImages[i].GetComponent<Burst>();
            if (b != null) {
                b.burst();
            }
            // Moves the slot 8 units down, then tweens it 8 up with an elastic ease, so it bounces
            // back to where it started.
            starsImages[i].gameObject.transform.position = new Vector3(starsImages[i].transform.position.x, starsImages[i].transform.position.y - 8, starsImages[i].transform.position.z);
            iTween.MoveBy(starsImages[i].gameObject, iTween.Hash("y", 8, "easeType", iTween.EaseType.easeOutElastic, "time", 0.5f));
        }
        audioSource.volume = 1f*SoundControl.effectsVolume;
    }

    public void setOldTime(int v) {
        if (v == -1) {
            v = int.MaxValue;
        }
        oldBest = v;
    }

    public void updateData() {
        int cstars = Globals.lastRace.stars;
        int oldStars = Globals.lastRace.oldStars;
        // cupEnabled is cleared here, so the check below depends only on lastRace.pit.
        Globals.cupEnabled = false;
        if (Globals.lastRace.pit || Globals.cupEnabled) {
            starsImages[3].gameObject.SetActive(true);
        } else {
            starsImages[3].gameObject.SetActive(false);
        }
        // A faster time counts as a new best. The old time is crossed out only when a real
        // previous best existed.
        if (Globals.lastRace.time < oldBest) {            
            newBest.gameObject.SetActive(true);
            if (oldBest != int.MaxValue) {
                oldBestCross.SetActive(true);
            } else {
                oldBestCross.SetActive(false);
            }
        } else {            
            newBest.gameObject.SetActive(false);
            oldBestCross.SetActive(false);
        }

        time.text = "Time:        " + Globals.fframesToTime(Globals.lastRace.time);
        // The previous best is shown first; it is then replaced with the stored best for the next
        // call.
        bestTime.text = "Best time:  " + Globals.fframesToTime(oldBest);
        oldBest = Globals.lastRace.bestTime;
        if (audioSource == null) {
            audioSource = GetComponent<AudioSource>();
        }
        audioSource.PlayOneShot(winSound);

        // Star counts 0 to 4 each have a heading; any other value leaves the old heading.
        if (cstars == 0) {
            title.text = "FINISH!";
        }
        if (cstars == 1) {
            title.text = "NOT BAD!";
        }
        if (cstars == 2) {
            title.text = "GOOD!";
        }
        if (cstars == 3) {
            title.text = "AWESOME!";
        }
        if (cstars == 4) {
            title.text = "GOLD WHEEL!";
        }       
		
        for (int i = 0; i < 4; i++) {
            Color c = starsImages [i].color;
            c.a = 1f;
            starsImages [i].color = c;

            // With oldStars = 2, slots 0 and 1 are full at half alpha, while slots 2 and 3 are
            // empty at full alpha. starsDrop then brings every earned slot to full.
            if (i >= oldStars) {
                starsImages[i].sprite = (i != 3) ? emptyStar : emptyCup;
            } else {
                starsImages[i].sprite = (i != 3) ? fullStar : fullCup;
                c = starsImages[i].color;
                c.a = 0.5f;
                starsImages[i].color = c;
            }
        }
        cburst = 0;
        maxburst = cstars;
        StartCoroutine(starsDrop());
        nextAvailability();
    }

    void setImageAlpha(Image image, float v) {
        Color c = image.color;
        c.a = v;
        image.color = c;
    }

    public void nextAvailability() {
        bool res = Globals.getLevelAvailability(Globals.cLevel + 1);
        // On the last level, Next is enabled whenever the race earned at least one star.
        if (Globals.cLevel == Globals.levels.Length - 1 && Globals.lastRace.stars > 0) {
            res = true;
        }
        next.interactable = res;
    }

    void Start () {
        // The window starts hidden. updateData fetches the AudioSource itself too, in case it runs
        // before Start.
        audioSource = GetComponent<AudioSource>();
        gameObject.SetActive(false);
    }
	
    void Update () {
        
    }
}
