/*
 * Drives one 3D chapter tile in the chapter menu: it highlights and pulses while selected, shows
 * star progress or a lock from Globals, and can drop into place with an elastic tween before
 * swaying slowly. A static reference keeps at most one tile selected, so select() first deselects
 * the previous one. The showingOff flag stays set from showOff() until its tween completes, and it
 * stops selection changes from cancelling that tween.
 */
using UnityEngine;

public class Chapter3DItem : MonoBehaviour {
	/// <summary>
	/// Shared by every tile; select() deselects whatever this holds before taking its place.
	/// </summary>
	static Chapter3DItem selItem;
	public int ind;

	public MeshRenderer boxMesh;
	public TextMesh starsText;
	public GameObject chapterLock;
	public Transform bar;
	public GameObject star;
	public TextMesh unlockText;

	public GameObject frame;

	[HideInInspector]
	public bool available = true;

	Material boxMat;
	bool selected, showingOff;


	Vector3 startPos;
	Vector3 pos;
	Vector2 boxTexOff = new Vector2();
	bool anim;

	bool forw = true;


	// Use this for initialization
	void Start () {
		// select() may already have run init() before Start, so it is not repeated.
		if (boxMat == null) {
			init();
		}
			
	}

	void init () {
		boxMat = boxMesh.material;
		startPos = transform.localPosition;

	}

	void OnMouseEnter () {
		if (!Gui3D.touchMode && available) {
			select();
		}
	}

	void OnMouseExit () {
		if (!Gui3D.touchMode && available) {
			deselect();
		}
	}

	public void select () {
		if (boxMat == null) {
			init();
		}
		if (selItem != null) {
			selItem.deselect();
		}
		selected = true;
		boxMat.SetFloat ("_Value", 0.05f);
		selItem = this;
		frame.SetActive(true);
		// While the drop-in tween runs, no pulse is started, and deselect() skips
		// LeanTween.cancel, which would also kill the drop-in.
		if (showingOff) return;
		LeanTween.value (gameObject, onTweenUpdate, 1.02f, 1.06f, 0.5f).setLoopType(LeanTweenType.pingPong);
	}

	public void deselect () {
		// Repeated calls, such as mouseMode deselecting every tile, do nothing after the first.
		if (!selected) return;
		boxMat.SetFloat ("_Value", 0f);
		selected = false;
		frame.SetActive(false);
		if (showingOff) return;
		LeanTween.cancel(gameObject);
		transform.localScale = new Vector3 (1f, 1f, 1f);
	}

	void onTweenUpdate (float v) {
		transform.localScale = new Vector3 (v, v, v);
	}

	public void form () {
		int maxStars = 45;
		int stars = Globals.getChapterStars(ind);
		starsText.text = stars+"/"+maxStars;
		if (stars == 0) {
			bar.gameObject.SetActive(false);
		} else {
			bar.gameObject.SetActive(true);
			// Bar depth scales linearly up to 6.2: for example, 15 of 45 stars gives 6.2*15/45 ≈
			// 2.07.
			bar.localScale = new Vector3(bar.localScale.x, bar.localScale.y, 6.2f * stars / maxStars);
		}

		int unlockStars = Globals.getChapterUnlockStars(ind);
		// Zero or fewer stars still needed means the chapter is open; any positive count shows the
		// lock and the count.
		bool isAv = unlockStars<=0;
		available = isAv;
		star.SetActive(isAv);
		starsText.gameObject.SetActive(isAv);
		chapterLock.SetActive(!isAv);
		unlockText.gameObject.SetActive(!isAv);
		unlockText.text = "stars to unlock: "+unlockStars;
	}

	internal void setDemoText () {
		unlockText.text = "Under Construction!";
	}


	public void showOff (float delay) {
		form();
		LeanTween.cancel(gameObject);
		LeanTween.value(gameObject, 0, 1f, 1.500f).setDelay(delay).setOnUpdate(onUpdateTween).setOnComplete(onCompleteTween).setEase(LeanTweenType.easeOutElastic).setUseEstimatedTime(true);
		Vector3 angles = transform.localRotation.eulerAngles;
		// Each tile starts at a different sway angle: delay 0 gives -10, and delay 0.05 gives -5.
		angles.y = -10+delay*20*5;
		transform.localRotation = Quaternion.Euler(angles);
		startAnim();
		showingOff = true;
	}

	void onUpdateTween (float v) {
		pos.x = startPos.x;
		// v runs from 0 to 1, so the tile starts 4 units above startPos and settles, overshooting
		// because of the elastic ease.
		pos.y = startPos.y+4*(1f-v);
		pos.z = startPos.z;
		transform.localPosition = pos;
	}

	void onCompleteTween() {
		showingOff = false;
	}


	void startAnim () {
		anim = true;
	}

	public void stopAnim () {
		anim = false;
	}

	void FixedUpdate() {
		if (anim) {
			Vector3 angles = transform.localRotation.eulerAngles;
			// eulerAngles reports 0 to 360, so angles are mapped to -180 to 180 before comparing
			// against ±10.
			if (angles.y>180) angles.y -= 360;
			if (forw) {
				// Sways 0.03 degrees per fixed step, reversing at ±10.
				angles.y += 0.03f;
				if (angles.y>10) {
					angles.y = 10;
					forw = false;
				}
			} else {
				angles.y -= 0.03f;
				if (angles.y<-10) {
					angles.y = -10;
					forw = true;
				}
			}
			transform.localRotation = Quaternion.Euler(angles);
		}
		if (selected) {
			// Scrolls the box texture continuously while selected.
			boxTexOff.y -= 0.01f;
			boxMat.SetTextureOffset("_MainTex", boxTexOff);
		}
	}
}
