/*
 * Acts as a menu entry that exits when its action is exit and otherwise hides the confirm dialog,
 * on click or keyboard trigger.
 */
using UnityEngine;

public class SimpleMenuItem : MonoBehaviour {

	public string action;

	void OnMouseDown() {
		trigger();
	}

	public void trigger() {
		if (action=="exit") {
			Globals.game.getOutOfHere();
		} else {
			Globals.game.gui.hideConfirm();
		}
	}

	void OnMouseEnter() {
		if (!Gui3D.touchMode) {
			transform.parent.parent.gameObject.GetComponent<SettingsPage>().selectionToObject(transform.parent.gameObject); 
		}
	}
	void OnMouseExit() {
	}
}
