/*
 * Acts as one swatch in the paint palette. assignColor stores its color, index and decal icon.
 * updateLock repaints its material from Globals unlock state and PaintPalette's static mode and
 * confirmed colors. The static selItem and selectFrame are shared by all swatches, so selecting
 * one deselects the previous one and moves the frame.
 */
using UnityEngine;

public class PaintSwatchItem : MonoBehaviour {

	static internal PaintSwatchItem selItem;
	static internal Transform selectFrame;

	bool isSelected;
	MeshRenderer mr;
	Material mat;
	internal Color color;
	internal Texture texture;
	internal int index;
	internal bool locked;

	static Color lockedColor = new Color(0.8f, 0.8f, 0.8f, 1);
	static Color lockedDecalColor = new Color(0.9f, 0.9f, 0.9f, 1);
	static Color naColor = new Color(0.2f, 0.2f, 0.2f, 0.2f);

	internal void assignColor(Color c, int ind, Texture tex = null) {
		// The material is created here so that updateLock, which writes to mat, works after
		// assignColor.
		if (mat==null) init();

		index = ind;
		color = c;
		color.a = 1;
		texture = tex;
	}

	internal void updateLock() {
		if (PaintPalette.mode==0) {
			locked = !Globals.isPaintUnlocked(index);
			if (locked) {
				mat.SetColor("_Color", lockedColor);
			} else {
				mat.SetColor("_Color", color);
			}
			mat.SetTexture("_MainTex", null);
		} else {
			locked = !Globals.isDecalUnlocked(index);
			if (locked) {
				mat.SetColor("_Color", lockedColor);
				mat.SetColor("_Color2", lockedDecalColor);
			} else {
				mat.SetColor("_Color", PaintPalette.confirmedColor);
				mat.SetColor("_Color2", PaintPalette.confirmedDecalColor);
			}
			mat.SetTexture("_MainTex", texture);
		}

		// With Globals.dv set, swatches past index 10 are dimmed to naColor whatever their lock
		// state.
		if (Globals.dv && index>10) {
			mat.SetColor("_Color", naColor);
		}
}

	private void init() {
		mr = GetComponentInChildren<MeshRenderer>();
		mat = mr.material;
		mat.SetTexture("_MainTex", null);
	}

	public void select() {
		// Passing true keeps the shared frame active, because it is moved to this swatch just
		// after.
		if (selItem!=null) selItem.deselect(true);
		selItem = this;
		isSelected = true;
		selectFrame.gameObject.SetActive(true);
		selectFrame.position = transform.position;
		Garage.currentBlock = 0;
	}

	public void deselect(bool fromSelect = false) {
		if (!isSelected) return;
		isSelected = false;
		if (!fromSelect) selectFrame.gameObject.SetActive(false);
	}




	void OnMouseEnter() {
		if (!Gui3D.touchMode) select();
	}
	void OnMouseExit() {
		if (!Gui3D.touchMode) deselect(false);
	}
}
