/*
 * Runs a three-step input calibration wizard for accelerate, brake and steer. Opening the window
 * shows "Wait" and calls GPInput.checkForTriggers. After 0.9 s, okGo clears `between`, and Update
 * then polls GPInput each frame until an axis reads non-zero. Each reading is stored, and nextStep
 * advances after another 0.9 s pause. After the steer step, both result arrays go to
 * GPInput.setCustomAxes, and the window closes. `between` is the gate that stops polling during
 * each pause.
 */
using UnityEngine;

public class InputDetection : MonoBehaviour {
	public GameObject wizardWindow;
	public TextMesh wizardTitle;
	public TextMesh wizardState;
	internal bool opened = false;

	/// <summary>
	/// Current step: 0 accelerate, 1 brake, 2 steer; it indexes both result arrays.
	/// </summary>
	int step = 0;
	bool between = false;

	/// <summary>
	/// One entry per step: results holds the mode read with the step flag, and resultsF holds the
	/// mode read with true.
	/// </summary>
	int[] results;
	int[] resultsF;

	void OnMouseDown () {
		startWizard ();
	}

	internal void startWizard()
	{
		// A wizard already open is not restarted, so its progress is kept.
		if (wizardWindow.activeSelf) {
			return;
		}

		between = true;
		step = 0;

		results = new int[3];
		resultsF = new int[3];

		wizardWindow.SetActive (true);
		opened = true;

		wizardTitle.text = "Wait";
		wizardState.text = "";

		GPInput.checkForTriggers ();
		// The delay runs on real time rather than scaled game time.
		LeanTween.delayedCall (gameObject, 0.9f, okGo).setUseEstimatedTime(true);
	}

	internal void stopWizrd()
	{
		wizardWindow.SetActive (false);
		opened = false;
		// Drops a pending okGo or nextStep so it cannot reopen a step after closing.
		LeanTween.cancel (gameObject);
	}

	void okGo()
	{
		between = false;
		wizardTitle.text = "Accelerate";
		wizardState.text = "...";
	}

	// Update is called once per frame
	void Update () {
		if (!wizardWindow.activeSelf) {
			return;
		}
		if (between) {
			return;
		}

		// Only the steer step passes true, while resultsF always reads with true.
		int axis = GPInput.GetInputMode(step == 2);
		if (axis != 0) 
		{
			wizardState.text = "OK!";
			between = true;
			results[step] = axis;
			resultsF[step] = GPInput.GetInputMode(true);

			if (step == 2)
			{
				GPInput.setCustomAxes(results, resultsF);
			}

			LeanTween.delayedCall (gameObject, 0.9f, nextStep).setUseEstimatedTime(true);
		}
	}

	void nextStep()
	{
		// Step 2 was the last one, so the window closes instead of advancing.
		if (step == 2) {
			wizardWindow.SetActive (false);
			opened = false;
		}
		else
		{
			step++;
			if (step == 1)
			{
				wizardTitle.text = "Brake!";
			}
			if (step == 2)
			{
				wizardTitle.text = "Steer";
			}
			wizardState.text = "...";
			between = false;
		}
	}
}
