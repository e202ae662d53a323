/*
 * Handles keyboard navigation within one settings page. Up and down move a shared selection
 * highlight between items, while inc and dec go to the current item. The highlight tweens to the
 * item's y, and for items with a nonzero side it shrinks to half width over that half. Start
 * stores the base scale and z before any tween changes them.
 */
using UnityEngine;

public class SettingsPage : MonoBehaviour {

	public SettingsItem[] items;
	public Transform selection;

	int currentSelect = 0;

	float baseSelScaleX;
	float baseSelPosZ;

	void Start () {
		baseSelScaleX = selection.localScale.x;
		baseSelPosZ = selection.localPosition.z;
	}

	public void updateValues() {
		for (int i = 0; i<items.Length; i++) {
			items[i].updateValues();
		}
	}

	// inc = 0, up = 1, dec = 2, down = 3
	public void navigate(int dir) {
		if (dir==0 || dir ==2) {
			if (dir==0) items[currentSelect].inc();
			if (dir==2) items[currentSelect].dec();
			return;
		}

		if (dir==1) currentSelect--;
		if (dir==3) currentSelect++;
		// Selection wraps, so stepping up from item 0 lands on the last item.
		if (currentSelect<0) currentSelect = items.Length-1;
		if (currentSelect>items.Length-1) currentSelect = 0;

		// Inactive rows, such as those hidden for too few devices, are skipped by repeating the
		// same step.
		if (!items[currentSelect].gameObject.activeSelf) {
			navigate(dir);
			return;
		}

		LeanTween.cancel(selection.gameObject);
		LeanTween.moveLocalY(selection.gameObject, items[currentSelect].transform.localPosition.y, 0.15f).setEase(LeanTweenType.easeInOutCirc).setUseEstimatedTime(true);
		if (items[currentSelect].side!=0) {
			LeanTween.scaleX(selection.gameObject, 0.5f*baseSelScaleX, 0.15f).setEase(LeanTweenType.easeInOutCirc).setUseEstimatedTime(true);
			// Side 1 shifts to the +z half and any other nonzero side to the -z half, by a quarter
			// of the base width.
			if (items[currentSelect].side==1) LeanTween.moveLocalZ(selection.gameObject, baseSelPosZ + 0.25f*baseSelScaleX, 0.15f).setEase(LeanTweenType.easeInOutCirc).setUseEstimatedTime(true);
			else LeanTween.moveLocalZ(selection.gameObject, baseSelPosZ - 0.25f*baseSelScaleX, 0.15f).setEase(LeanTweenType.easeInOutCirc).setUseEstimatedTime(true);
		} else {
			// Full size is restored only when a half-width item was selected before.
			if (selection.localScale.x != baseSelScaleX) {
				LeanTween.scaleX(selection.gameObject, baseSelScaleX, 0.15f).setEase(LeanTweenType.easeInOutCirc).setUseEstimatedTime(true);
				LeanTween.moveLocalZ(selection.gameObject, baseSelPosZ, 0.15f).setEase(LeanTweenType.easeInOutCirc).setUseEstimatedTime(true);
			}
		}
	}

	//Select items with mouse
	public void selectionToObject(GameObject obj) {
		selection.gameObject.SetActive(true);
		LeanTween.cancel(selection.gameObject);
		LeanTween.moveLocalY(selection.gameObject, obj.transform.localPosition.y, 0.15f).setEase(LeanTweenType.easeInOutCirc).setUseEstimatedTime(true);
	}

	public void keyMode() {
		selection.gameObject.SetActive(true);
	}
	
	public void mouseMode() {
		selection.gameObject.SetActive(false);
	}
}
