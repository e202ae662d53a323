/*
 * Runs the welcome menu's buttons and shares the normal, selected and locked materials with them
 * through static fields. navigate moves selInd by one for right, left and down, and jumps to the
 * first button for up. It keeps the old index when a step leaves the array.
 */
using UnityEngine;

public class Welcome3D : MonoBehaviour {

	public Welcome3DItem[] btns;
	public Material normal;
	public Material selected;
	public Material locked;

	bool showingOff;

	internal int selInd;

	void Awake() {
		Welcome3DItem.normal = normal;
		Welcome3DItem.selected = selected;
		Welcome3DItem.locked = locked;
	}

	public void keyMode() {
		btns[selInd].select();
	}

	public void mouseMode() {
		for (int i = 0; i<btns.Length; i++) {
			btns[i].deselect();
		}
	}

	public void showOff() {
		for (int i = 0; i<btns.Length; i++) {
			btns[i].showOff(i*0.1f);
		}
	}

	// inc = 0, up = 1, dec = 2, down = 3
	public void navigate(int dir) {
		if (showingOff) return;
		int newInd = selInd;
		if (dir==0) newInd += 1;
		if (dir==1) newInd = 0;
		if (dir==2) newInd -= 1;
		if (dir==3) newInd += 1;
		if (newInd<0 || newInd >= btns.Length) newInd = selInd;
		btns[newInd].select();
		selInd = newInd;
	}
}
