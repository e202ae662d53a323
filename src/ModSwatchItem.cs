/*
 * Shows one swatch in the mods palette and keeps its lock and highlight state. selItem is static
 * and shared by all swatches, and select deselects the previous holder, so at most one highlight
 * is set through select. The material is read on first use, because assignMod and select can run
 * before Start. A locked swatch ignores both select and deselect.
 */
using UnityEngine;

public class ModSwatchItem : MonoBehaviour {

	internal static ModSwatchItem selItem;

	bool isSelected;
    public Transform iconPlace;
    /// <summary>
    /// Position in the palette, also used as the chapter index that unlocks it.
    /// </summary>
    internal int index;

	static Color selectedColor = new Color(127f/256, 180f/256, 220f/256);
	static Color lockedColor = new Color(0.3f, 0.5f, 0.5f, 0.25f);
	static Color normalColor = new Color(127f/256, 156f/256, 189f/256);

	Material mat;
	internal bool locked;

	void Start()
	{
		if (mat == null) {
			init();
		}
	}

	void init()
	{
		mat = GetComponentInChildren<MeshRenderer> ().material;
	}

	internal void assignMod(GameObject modIcon, int ind)
	{
		GameObject go = Instantiate (modIcon);
		go.transform.SetParent (iconPlace, false);
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = new Vector3 (1, 1, 1);
		go.transform.localEulerAngles = Vector3.zero;
        index = ind;

		updateLock ();
	}

	internal void updateLock()
	{
        if (mat == null)
        {
			init();
		}

		// Swatch 0 is always unlocked; any other is unlocked once the chapter with the same index
		// is complete.
		locked = index != 0 && !Globals.isChapterComplete (index);

		if (locked) {
			mat.SetColor("_Color", lockedColor);
		} else 
		{
			// Keeps the highlight when an unlocked swatch refreshes its lock.
			mat.SetColor("_Color", isSelected ? selectedColor : normalColor);
		}
	}

	public void select()
	{
		if (locked) {
			return;
		}

        if (mat == null)
        {
			init();
		}

		if (selItem != null)
        {
			selItem.deselect();
		}
		selItem = this;
		isSelected = true;
		mat.SetColor("_Color", selectedColor);
        
        // Every selection sets Garage.currentBlock to 1, whichever swatch is chosen.
        Garage.currentBlock = 1;
	}

	public void deselect()
	{
		if (locked) {
			return;
		}

		if (mat == null)
        {
			init();
		}

		// A swatch that is not selected keeps its current colour.
		if (!isSelected) {
			return;
		}
		isSelected = false;
		mat.SetColor("_Color", normalColor);
	}

	void OnMouseEnter()
	{
		if (!Gui3D.touchMode) {
			select ();
		}
	}

	void OnMouseExit()
	{
		if (!Gui3D.touchMode) {
			deselect();
		}
	}
}
