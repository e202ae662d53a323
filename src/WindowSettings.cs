/*
 * Acts as a settings window whose pages at indices 0 and 1 sit on the front and back of one
 * object. nextPage tweens to 180 or 360 degrees and toggles currentPage between 0 and 1, flipping
 * the window each call. Navigation goes only to the current page, while updateValues, keyMode and
 * mouseMode reach all pages.
 */
using UnityEngine;

public class WindowSettings : MonoBehaviour {

	public SettingsPage[] pages;

	internal int currentPage = 0;

	void Start () {
	
	}

	public void updateValues() {
		for (int i = 0; i<pages.Length; i++) {
			pages[i].updateValues();
		}
	}

	public void nextPage() {
		LeanTween.cancel(gameObject);
		if (currentPage==0) {
			LeanTween.rotateLocal(gameObject, new Vector3(0, 180, 0), 0.4f).setEase(LeanTweenType.easeOutCirc).setUseEstimatedTime(true);
		} else {
			LeanTween.rotateLocal(gameObject, new Vector3(0, 360, 0), 0.4f).setEase(LeanTweenType.easeOutCirc).setUseEstimatedTime(true);
		}
		currentPage = 1 - currentPage;
	}

	// inc = 0, up = 1, dec = 2, down = 3
	public void navigate(int dir) {
		pages[currentPage].navigate(dir);
	}

	public void keyMode() {
		for (int i = 0; i<pages.Length; i++) {
			pages[i].keyMode();
		}
	}

	public void mouseMode() {
		for (int i = 0; i<pages.Length; i++) {
			pages[i].mouseMode();
		}
	}
}
