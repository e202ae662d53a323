/*
 * Holds the confirmed car paint, decal and mod in static fields and applies them to
 * Globals.playerCar.bodyMods. Navigation goes to the paint or mods palette depending on
 * currentBlock. When a palette's navigate() returns true, focus moves to the other palette.
 */
using UnityEngine;
using System.Collections.Generic;

public class Garage : MonoBehaviour {
	PaintPalette paintPalette;
	ModsPalette modsPalette;
	internal static int currentBlock;

	internal static int confirmedColor;
	internal static int confirmedDecal;
	internal static int confirmedMod;


	public Chars3D leavesCounter;

	/// <summary>
	/// Builds a new dictionary each call, using the same keys that setSkin reads back.
	/// </summary>
	internal static Dictionary<string,int> getData () {
		var res = new Dictionary<string, int>();
		res.Add("color", confirmedColor);
		res.Add("decal", confirmedDecal);
		res.Add("mod", confirmedMod);
		return res;
	}

	// Use this for initialization
	void Start () {
		init ();
	}

	void init () {
		// Guarded so setSkin can call this before Start has run.
		if (paintPalette == null) {
			paintPalette = GetComponentInChildren<PaintPalette>();
			modsPalette = GetComponentInChildren<ModsPalette>();
		}

	}

	internal void navigate (int dir) {
		if (currentBlock == 0) {
			// A true return means navigation left the palette's edge, so the other palette gets
			// select(-1).
			if (paintPalette.navigate(dir)) {
				paintPalette.deselect();
				modsPalette.select(-1);
			}
		} else {
			if (modsPalette.navigate(dir)) {
				modsPalette.deselect();
				paintPalette.select(-1);
			}
		}
	}

	internal void setLeavesCount(int v) {
		leavesCounter.setCount(v);
	}

	internal void setPaintMode(int v) {
		paintPalette.setMode(v);
	}

	internal void updateUnlocks () {
		paintPalette.updateUnlocks();
		modsPalette.updateUnlocks();
	}

	internal void setSkin(Dictionary<string,int> v) {
		if (v != null) {
			// All three keys must be present, or the indexer throws. A null argument reapplies the
			// current static values.
			confirmedColor = v["color"];
			confirmedDecal = v["decal"];
			confirmedMod =v["mod"];
		} 
		init();
		modsPalette.select(confirmedMod);
		paintPalette.select(confirmedColor);
		// One color index selects both the body color and its matching decal color.
		PaintPalette.confirmedColor = paintPalette.colors[confirmedColor];
		PaintPalette.confirmedDecalColor = paintPalette.decalColors[confirmedColor];
		Globals.playerCar.bodyMods.setColor(paintPalette.colors[confirmedColor], paintPalette.decalColors[confirmedColor]);
		Globals.playerCar.bodyMods.setMod(confirmedMod);
		Globals.playerCar.bodyMods.setDecal(confirmedDecal);
	}

	internal void keyMode () {
	}

	internal void mouseMode () {
		paintPalette.deselect();
		modsPalette.deselect();
	}

	internal void confirmPaint (int ind) {
		Globals.playerCar.bodyMods.setColor(paintPalette.colors[ind], paintPalette.decalColors[ind]);
		confirmedColor = ind;
		PaintPalette.confirmedColor = paintPalette.colors[ind];
		PaintPalette.confirmedDecalColor = paintPalette.decalColors[ind];
	}
	internal void confirmDecal (int ind) {
		Globals.playerCar.bodyMods.setDecal(ind);
		confirmedDecal = ind;
	}

	internal void confirm() {
		if (currentBlock == 0) {
			if (PaintSwatchItem.selItem != null) {
				// A locked swatch only shows the unlock hint, and nothing is applied or confirmed.
				if (PaintSwatchItem.selItem.locked) {
					Globals.game.gui.showUnlockHint(0, PaintSwatchItem.selItem.index);
					return;
				}
				var ind = PaintSwatchItem.selItem.index;
				// PaintPalette.mode picks what the selected index means: 0 is a body color, and
				// any other value is a decal.
				if (PaintPalette.mode == 0) {
					Globals.playerCar.bodyMods.setColor(paintPalette.colors[ind], paintPalette.decalColors[ind]);
				} else {
					Globals.playerCar.bodyMods.setDecal(ind);
				}
				if (PaintPalette.mode == 0) confirmedColor = ind; else confirmedDecal = ind;
			}
		} else if (currentBlock == 1) {
			if (ModSwatchItem.selItem != null) {
				Globals.playerCar.bodyMods.setMod(ModSwatchItem.selItem.index);
				confirmedMod = ModSwatchItem.selItem.index;
			}
		}
	}
}
