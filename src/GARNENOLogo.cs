/*
 * Plays a splash sequence. After 0.8 s the eyes blink twice, each sprite change 0.1 s apart,
 * scheduled as a chain of LeanTween delayed calls. After another 0.6 s, a white overlay fades in
 * over ten steps, and then the logo and the overlay are hidden. The GUI is told that the splash is
 * gone, the background fades out over ten steps, and finally this object deactivates itself.
 */
using UnityEngine; 
using System.Collections;
using UnityEngine.UI;

public class GARNENOLogo : MonoBehaviour {
    public Image eye1;
    public Image eye2;
    public Sprite eyeOpen;
    public Sprite eyeClose;
    public Image whiteOut;
    public GameObject logo;
    public Image back;

	void Start () {
        // Starts the chain: closeEyes, openEyes, closeEyes2, openEyes2, then remove. Each step
        // schedules the next one.
        LeanTween.delayedCall(0.8f, closeEyes);
	}

    void closeEyes() {
        eye1.sprite = eyeClose;
        eye2.sprite = eyeClose;
        LeanTween.delayedCall(0.1f, openEyes);
    }

    void openEyes() {
        eye1.sprite = eyeOpen;
        eye2.sprite = eyeOpen;
        LeanTween.delayedCall(0.1f, closeEyes2);
    }
    void closeEyes2() {
        eye1.sprite = eyeClose;
        eye2.sprite = eyeClose;
        LeanTween.delayedCall(0.1f, openEyes2);
    }

    void openEyes2() {
        eye1.sprite = eyeOpen;
        eye2.sprite = eyeOpen;
        LeanTween.delayedCall(0.6f, remove);
    }

    void remove() {
        StartCoroutine(fade());
    }

    IEnumerator fade() {
        Color c = whiteOut.color;
        // Ten steps of 0.1 raise alpha by 1.0 in total, so an overlay that starts transparent ends
        // fully opaque.
        for (int i = 0; i < 10; i++) {
            c.a += 0.1f;
            whiteOut.color = c;
            yield return new WaitForSeconds(0.01f);
        }
        logo.SetActive(false);
        whiteOut.gameObject.SetActive(false);
        StartCoroutine(fade2());
    }

    IEnumerator fade2() {
        // The GUI is notified before the background fade starts, so whatever it shows appears
        // while the background is still fading.
        Globals.game.gui.onHideSplash();
        Color c = back.color;
        for (int i = 0; i < 10; i++) {
            c.a -= 0.1f;
            back.color = c;
            yield return new WaitForSeconds(0.01f);
        }
        // Deactivating the splash object ends the sequence.
        gameObject.SetActive(false);
    }
}
