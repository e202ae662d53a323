/*
 * Acts as a welcome-menu button that swaps between materials shared from Welcome3D. A static
 * selItem lets each select deselect the previous button, and locked buttons ignore select and
 * deselect. While selected, FixedUpdate scrolls the selected material's texture, and showOff
 * springs the button up from 0.3 below its start y.
 */
using UnityEngine;

public class Welcome3DItem : MonoBehaviour {

	public static Material normal;
	public static Material selected;
	public static Material locked;

	static Welcome3DItem selItem;

	MeshRenderer mr;
	float initY;
	internal bool isSelected;
	internal bool isLocked;
	Vector2 boxTexOff = new Vector2();

	void Start () {
		// lockIt and unlockIt also call init lazily, so they work before Start has run.
		if (mr==null) init();
	}

	void init() {
		mr = GetComponentInChildren<MeshRenderer>();
		initY = transform.localPosition.y;
	}

	
	public void select() {
		if (isLocked) return;
		if (selItem!=null) selItem.deselect();
		selItem = this;
		isSelected = true;

		// selected is one shared material, so _Value and the texture offset change for every
		// renderer that uses it.
		selected.SetFloat("_Value", 0.05f);
		mr.sharedMaterial = selected;
	}

	public void deselect() {
		if (!isSelected) return;
		if (isLocked) return;
		
		isSelected = false;
		
		selected.SetFloat("_Value", 0);
		mr.sharedMaterial = normal;
	}

	internal void lockIt() {
		if (mr==null) init();
		isLocked = true;
		mr.sharedMaterial = locked;
	}
	internal void unlockIt() {
		if (mr==null) init();
		isLocked = false;
		mr.sharedMaterial = normal;
	}

	// showOff

	public void showOff(float delay) {
		LeanTween.cancel(gameObject);
		LeanTween.value(gameObject, 0, 1, 1.5f + delay)
			.setOnUpdate(onUpdateTween)
				.setEase(LeanTweenType.easeOutElastic)
					.setUseEstimatedTime(true);
	}
	
	private void onUpdateTween(float v) {
		// At v 0 the button sits 0.3 below initY, and at v 1 it is at initY.
		transform.localPosition = new Vector3(transform.localPosition.x, initY-0.3f*(1-v), transform.localPosition.z);
	}

	void FixedUpdate () {
		if (isSelected) {
			boxTexOff.y -= 0.01f;
			selected.SetTextureOffset("_MainTex", boxTexOff);
		}

	}
 
	void OnMouseEnter() {
		if (!Gui3D.touchMode) select();
	}
	void OnMouseExit() {
		if (!Gui3D.touchMode) deselect();
	}
}
