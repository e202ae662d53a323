/*
 * Drives one tile of the level grid: its number label and shadow, three stars or a wheel, a box
 * material that reflects availability, and a leaf marker. changeInd re-forms the tile from trueInd
 * and spins it through a full turn, swapping the label once the angle passes 100 degrees. off and
 * Jiggle slide the tile away from origPos toward a target offset, and back returns it. Every tween
 * is bound to this gameObject, so any LeanTween.cancel here stops spins and slides alike. select
 * raises the shader's _Value and starts a texture scroll in FixedUpdate, and deselect undoes both.
 */
using UnityEngine;

public class LevelItem3D : MonoBehaviour {

	public TextMesh tm;
	public TextMesh tmShad;
	public MeshRenderer boxMesh;
	public MeshRenderer[] stars;
	public GameObject wheel;

	public Material starMat;
	public Material starEmptyMat;

	public GameObject leaf;

	/// <summary>
	/// ind is the 1-based number shown on the label, while trueInd is the global level index that
	/// form reads from Globals and the grid sets.
	/// </summary>
	internal int ind;
	internal int indX;
	internal int indY;
	internal int trueInd;
	/// <summary>
	/// False only while a label swap is still pending in the current spin.
	/// </summary>
	bool changed;

	Vector3 pos;

	Quaternion rot = new Quaternion();

	/// <summary>
	/// Rest position captured in SlowInit; slides and back are measured from it.
	/// </summary>
	public Vector3 origPos;

	float targetOffX;
	float targetOffY;

	bool selected;
	Vector2 boxTexOff = new Vector2();

	public void SlowInit(int index, int i, int j)
	{
		ind = index;
		indX = i;
		indY = j;
		tm.text = "" + ind;
		tmShad.text = "" + ind;

		pos = transform.localPosition;
		origPos = transform.localPosition;
	}

	public void changeInd(int index)
	{
		form ();
		// An index of -1, or the same number, still spins the tile, but leaves the label unchanged
		// because changed is set to true. For example, changeInd(13) on a tile showing 1 switches
		// its label to 13 once the spin passes 100 degrees.
		if (index != -1 && ind != index) {
			ind = index;
			changed = false;
		} else 
		{
			changed = true;
		}
		
	// Each tile gets a random duration of 0.3 to 0.6 s, after a 0.15 s delay, so a page of tiles
	// does not turn in lockstep.
	LeanTween.value (gameObject, 0, 360, 0.3f + 0.3f * UnityEngine.Random.value).setDelay (0.15f).setOnUpdate (onUpdateChangeTween).setOnComplete (onCompleteTween).setEase (LeanTweenType.easeInOutCirc).setUseEstimatedTime(true);
	}

	public void stopChanging()
	{
		LeanTween.cancel (gameObject);
		// Past the label swap, then unrotated.
		onUpdateChangeTween (360);
		onUpdateChangeTween (0);
	}

	public void form()
	{
		// Star count: 0 to 3 fills that many stars, for example 2 gives filled, filled, empty; 4
		// replaces the stars with the wheel.
		int s = Globals.getLevelStars (trueInd);
		for (int i = 0; i < 3; i++) {
			if (i < s) {
				stars [i].material = starMat;
			} else {
				stars [i].material = starEmptyMat;
			}
		}
		// A wheeled level always uses the enabled material, whatever its availability.
		if (s == 4) {
			showWheel();
			boxMesh.material = Gui3DColors.getCurrentChapterMaterial ();
		} else {
			showStars();
			if (Globals.getLevelAvailability (trueInd)) {
				boxMesh.material = Gui3DColors.getCurrentChapterMaterial ();
			} else {
				boxMesh.material = Gui3DColors.getCurrentChapterDisabledMaterial ();
			}
		}

		leaf.SetActive (Globals.isCollectedHere (trueInd));
	}

	void showWheel()
	{
		wheel.SetActive (true);
		for (int i = 0; i < 3; i++) {
			stars [i].gameObject.SetActive (false);
		}
	}

	void showStars()
	{
		wheel.SetActive (false);
		for (int i = 0; i < 3; i++) {
			stars [i].gameObject.SetActive (true);
		}
	}

	void onUpdateChangeTween(float v)
	{
		// Swaps the label once per spin, at the first update past 100 degrees.
		if (!changed && v > 100)
		{
			tm.text = "" + ind;
			tmShad.text = "" + ind;
			changed = true;
		}

		rot.eulerAngles = new Vector3 (0, 0, v);
		transform.localRotation = rot;
	}

	public void off(float offX, float offY)
	{
		targetOffX = offX;
		targetOffY = offY;
		Jiggle ();
		deselect ();
	}

	void Jiggle()
	{
		LeanTween.cancel (gameObject);
		LeanTween.value (gameObject, 0, 1, 0.2f).setOnUpdate (onUpdateTween).setOnComplete (onCompleteTween).setEase (LeanTweenType.easeInOutCirc).setUseEstimatedTime(true);
	}

	void onUpdateTween(float v)
	{
		// Grid columns run along local z and rows along y, so offX moves z and offY moves y. For
		// example, v 0.5 with offX 0.5 puts z at origPos.z + 0.25.
		pos.Set (0, origPos.y + v * targetOffY, origPos.z + v * targetOffX);
		transform.localPosition = pos;
	}

	/// <summary>
	/// Completion handler shared by the spin and the slide; it always leaves the tile unrotated.
	/// </summary>
	void onCompleteTween()
	{
		onUpdateChangeTween (0);
	}

	public void back()
	{
		// Stops any spin or slide mid-way before snapping the tile home.
		LeanTween.cancel (gameObject);
		transform.localPosition = origPos;
		onUpdateChangeTween (0);
		deselect ();
	}
	
	// Use this for initialization
	void Start () {
		
	}

	void FixedUpdate () {
		if (selected) {
			// Scrolls the texture by 0.01 per fixed step while the tile is selected.
			boxTexOff.y -= 0.01f;
			boxMesh.material.SetTextureOffset("_MainTex", boxTexOff);
		}
		
	}

	public void select()
	{
		boxMesh.material.SetFloat ("_Value", 0.05f);
		selected = true;
	}


	public void deselect()
	{
		boxMesh.material.SetFloat ("_Value", 0);
		selected = false;
	}

	void OnMouseEnter () {
		// In touch mode, hovering does not highlight; the grid drives selection instead.
		if (!Gui3D.touchMode) {
			select ();
		}
	}

	void OnMouseExit () {
		if (!Gui3D.touchMode) {
			deselect ();
		}
	}
}
