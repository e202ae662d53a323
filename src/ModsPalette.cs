/*
 * Builds a row of ModSwatchItem swatches, one per mod icon, and moves the shared selection between
 * them. init runs lazily, from Start or from the first select, and the two paths share the
 * list-empty check. navigate returns true when the move should leave the palette, and false when
 * the palette handles the move itself. It reads the current position from the static
 * ModSwatchItem.selItem, whose index matches its list slot.
 */
using UnityEngine;
using System.Collections.Generic;

public class ModsPalette : MonoBehaviour {

	public GameObject swatchPrefab;
	public GameObject[] modsIcons;
	private int n;
	
	public float gap = 0.5f;

	private List<ModSwatchItem> msiList = new List<ModSwatchItem>();

	void Start () {
		if (msiList.Count == 0) {
			init ();
		}
	}

	void init()
	{
		n = modsIcons.Length;
		for (int i=0;i<n;i++)
		{
			GameObject g = Instantiate (swatchPrefab);
			g.transform.SetParent (transform);
			// Centres the row on z; for example, three swatches at gap 0.5 sit at -0.5, 0 and 0.5.
			g.transform.localPosition = new Vector3 (0, 0, gap*i - 0.5f * n* gap + 0.5f*gap);	
			g.transform.localEulerAngles = new Vector3 (0, 0, 0);
			ModSwatchItem msi = g.GetComponent<ModSwatchItem>();
			msi.assignMod(modsIcons[i], i);
			msiList.Add(msi);
		}
        // Marks the first swatch as current without calling select, so it is not highlighted yet.
        ModSwatchItem.selItem = msiList[0];
	}

	internal bool navigate(int dir)
	{
		// With nothing selected, the position counts from 0.
		int ind = 0;
		if (ModSwatchItem.selItem != null)
        {
			ind = ModSwatchItem.selItem.index;
		}

		if (dir == 0)
        {
			ind += 1;
		}
		// Up always leaves the palette.
		if (dir == 1)
        {
			return true;
		}
		if (dir == 2)
        {
			ind -= 1;
		}

		// Dir 3 leaves the index unchanged and reselects the current swatch. A locked target shows
		// hint 1 and keeps the old selection.
		if (ind >= 0 && ind < n) {
            if (msiList[ind].locked)
            {
                Globals.game.gui.showUnlockHint(1);
            }
            else
            {
                msiList[ind].select();
            }
		} else if (dir == 2)
        {
			return true;
		}
		return false;
	}
	
	internal void updateUnlocks()
	{
		foreach (ModSwatchItem msi in msiList) {
			msi.updateLock();
		}
	}
	
	internal void select(int ind = -1)
	{
		if (msiList.Count == 0) {
			init ();
		}

		if (ind != -1) {
			msiList [ind].select ();		
		} else 
		{
			// With no index, it re-highlights whichever swatch is current.
			if (ModSwatchItem.selItem != null)
            {
				ModSwatchItem.selItem.select ();
			}
		}
	}

	internal void deselect()
	{
		if (ModSwatchItem.selItem != null) 
					ModSwatchItem.selItem.deselect ();
	}
}
