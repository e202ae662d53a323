/*
 * Builds a grid of paint swatches and handles key navigation between a color mode and a decal
 * mode. init loads decal icons, lays out nx columns of swatch prefabs from colors and selects the
 * first swatch; it runs from Start or from the first select call. Mode and the confirmed colors
 * are static, so every PaintSwatchItem reads them when it refreshes its lock state.
 */
using UnityEngine;
using System.Collections.Generic;

public class PaintPalette : MonoBehaviour {

	public GameObject swatchPrefab;
	public Color[] colors;
	public Color[] decalColors;
	public Transform selectFrame;

	public GameObject leftArrow;
	public GameObject rightArrow;

	
	public float gap = 0.4f;
	public int nx = 5;
	private int ny;

	List<PaintSwatchItem> psiList = new List<PaintSwatchItem>();
	
	static internal int mode = 0; // 0 for colors, 1 for decal
	static internal Color confirmedColor;
	static internal Color confirmedDecalColor;

	private Texture[] decalIcons;


	void Start () {
		if (psiList.Count==0) {
			init();
		}
	}

	void init() {
		// The number after the first eight characters of an icon's name indexes this table to
		// choose the icon's slot in decalIcons.
		int[] arrInds = new int[] {0, 1, 8, 2, 9, 14, 11, 3, 7, 16, 10, 5, 15, 18, 6, 12, 4, 17, 19, 13};

		decalIcons = new Texture[Globals.levels.Length];
		foreach (Texture tex in Resources.LoadAll<Texture>("SkinIcons")) {
			int ind = int.Parse(tex.name.Substring(8));
			if (ind<decalIcons.Length) {
				decalIcons[arrInds[ind]] = tex;
			}
		}

		PaintSwatchItem.selectFrame = selectFrame;

		// colors.Length/nx is integer division, so 20 colors with nx 5 give ny 4.
		ny = (int) Mathf.Ceil(colors.Length/nx);
		for (int y = 0;y<ny;y++)
			for (int x = 0; x<nx; x++) {
				GameObject obj = Instantiate(swatchPrefab);
				obj.transform.SetParent(transform);
				// Columns are centered on z: with nx 5 and gap 0.4, the positions run from -0.8 to
				// 0.8.
				obj.transform.localPosition = new Vector3(0, -y*gap, (gap*x - 0.5f*nx*gap + 0.5f*gap));
				obj.transform.localEulerAngles = new Vector3(0, 0, 0);
				PaintSwatchItem psi = obj.GetComponent<PaintSwatchItem>();
				int ind = y*nx+x;
				Texture tex = null;
				if (ind<decalIcons.Length) {
					tex = decalIcons[ind];
				}
				psi.assignColor(colors[ind], ind, tex);
				psiList.Add(psi);
			}


		PaintSwatchItem.selItem = psiList[0];
		confirmedColor = colors[0];
		confirmedDecalColor = decalColors[0];

		leftArrow.SetActive(false);
	}

	internal void setMode(int v) {
		PaintPalette.mode = v;
		updateUnlocks();
		rightArrow.SetActive(v==0);
		leftArrow.SetActive(v==1);
	}

	internal void updateUnlocks() {
		foreach (PaintSwatchItem psi in psiList) {	
			psi.updateLock();
		}
	}

	// rights: 0, up: 1, left: 2, down: 3
	// returns true if the navigator should wrap itself
	internal bool navigate(int dir) {
		int ind = 0;
		if (PaintSwatchItem.selItem!=null) ind = PaintSwatchItem.selItem.index;

		if (dir==0) {
			// Moving right from a column whose index mod nx is 4 in color mode switches to decal
			// mode instead of moving.
			if (ind%nx==4 && mode==0 ) {
				setMode(1);
			} else ind++;
		}
		if (dir==1) ind -= nx;
		if (dir==2) {
			if (ind%nx==0 && mode==1) {
				setMode(0);
			} else ind--;
		}
		if (dir==3) ind += nx;

		if (ind>=0 && ind<nx*ny) {
			psiList[ind].select();
		}
		// Leaving the grid to the right or downward returns true, while up or left returns false.
		if (ind<0 || ind>=nx*ny) {
			if (dir==3 || dir == 0) return true;
		}
		return false;
	}

	internal void select(int ind = -1) {
		if (psiList.Count==0) {
			init();
		}

		if (ind!=-1)
			psiList[ind].select();
		else if (PaintSwatchItem.selItem!=null) 
			PaintSwatchItem.selItem.select();
	}
	internal void deselect() {
		if (PaintSwatchItem.selItem!=null) 
			PaintSwatchItem.selItem.deselect(false);
	}

}
