/*
 * Plays the pause window's entrance animation. Awake stores the window's rest y and the first
 * three buttons' rest z. showOff offsets each one (buttons +0.3 in z, window +6 in y) and springs
 * it back with elastic tweens that ignore Time.timeScale.
 */
using UnityEngine;

public class PauseWindow3D : MonoBehaviour {

	public GameObject[] btns;

	float origY;

	float[] btnsOrigZ = new float[3];

	void Awake () {
		origY = transform.localPosition.y;
		for (int i=0;i<3;i++) btnsOrigZ[i] = btns[i].transform.localPosition.z;
	}
	
	public void showOff () {
		for (int i=0;i<3;i++) {
			LeanTween.cancel(btns[i]);
			btns[i].transform.localPosition = new Vector3(btns[i].transform.localPosition.x, btns[i].transform.localPosition.y, btnsOrigZ[i] + 0.3f);
			// Button i takes 1.5 + 0.5*i seconds, so the third settles after 2.5 s.
			LeanTween.moveLocalZ(btns[i], btnsOrigZ[i], 1.5f + 0.5f*i).setEase(LeanTweenType.easeOutElastic).setUseEstimatedTime(true);
		}

		LeanTween.cancel(gameObject);
		transform.localPosition = new Vector3(transform.localPosition.x, origY + 6, transform.localPosition.z);
		LeanTween.moveLocalY(gameObject, origY, 1.0f).setEase(LeanTweenType.easeOutElastic).setUseEstimatedTime(true);
	}
}
