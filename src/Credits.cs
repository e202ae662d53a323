/*
 * Shows an end-of-game summary and then the authors page, each as a faded CanvasGroup. go() fills
 * the summary texts from Globals and fades the results group in through onTween. next() turns on
 * the authors group and crossfades from results to authors through onTween2. It also sets
 * finished, so a caller can tell which page is showing.
 */
using UnityEngine;
using UnityEngine.UI;

public class Credits : MonoBehaviour {
    public CanvasGroup results;
    public CanvasGroup authors;

    public Text title;
    public Text stars;
    public Text tries;
    public Text cups;
    public bool finished;

    void updateData() {
        // The heading changes only when exactly 12 cups have been collected.
        if (Globals.totalCups == 12) {
            title.text = "Game completed!";
        } else {
            title.text = "All levels completed!";
        }

        // Each level can give up to three stars, so the total is out of three times the level
        // count; with 20 levels this reads like "45/60".
        stars.text = Globals.totalStars + "/" + (3 * Globals.levels.Length);
        tries.text = Globals.getTries().ToString();
        cups.text = Globals.totalCups + "/" + Globals.levels.Length;
        if (Globals.totalCups == 0) {
            cups.text += " (it's ok)";
        }
    }

    /// <summary>
    /// A key press does nothing while the credits object is inactive.
    /// </summary>
    public void spaceSignal() {
        if (gameObject.activeSelf) {
            next();
        }
    }

    public void go() {
        finished = false;
        updateData();
        results.alpha = 0f;
        authors.alpha = 0f;
        authors.gameObject.SetActive(false);
        // iTween calls onTween by name every frame with a value rising from 0 to 1 over half a
        // second; that value becomes the results alpha.
        iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "onupdate", "onTween", "time", 0.5f));        
    }

    void onTween(float v) {
        results.alpha = v;
    }

    public void next() {
        authors.gameObject.SetActive(true);
        results.alpha = 0f;
        authors.alpha = 1f;
        iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "onupdate", "onTween2", "time", 0.5f));
        // finished is set as soon as the crossfade starts, not when it ends.
        finished = true;
    }

    void onTween2(float v) {
        results.alpha = 1f - v;
        authors.alpha = v;
    }

    void Start () {
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
