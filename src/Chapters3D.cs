/*
 * Keeps keyboard selection over a 2×2 grid of chapter tiles and hands focus to and from the garage
 * button. The navigate() method turns a direction code into a new index, and the mapping differs
 * when Globals.dv is set. It mirrors the chosen index into Globals.chapter.
 */
using UnityEngine;

public class Chapters3D : MonoBehaviour {
	public LevelsGrid3D levelsGrid;
	public Chapter3DItem[] chapters;
	int selInd;

	int nx = 2;
	int ny = 2;

	bool showingOff;


	internal bool garageSelected;
	Welcome3DItem garageBtn;

	// Use this for initialization
	void Start () {
		garageBtn = Globals.game.gui.garageBtn.GetComponent<Welcome3DItem>();
		// currentLevel.chapter counts from 1, while chapter indices here count from 0.
		Globals.chapter = Globals.currentLevel.chapter-1;
		selInd = Globals.chapter;
		keyMode();
	}
	
	public void keyMode () {
		chapters[selInd].select();
	}

	public void mouseMode () {
		for (int i = 0; i<chapters.Length; i++) {
			chapters[i].deselect();
		}
	}

	public void forceNavigate (int ind) {
		selInd = ind;
		Debug.Log("force navigate "+selInd);
	}
	

	public void navigate(int dir) {
		if (showingOff) return;
		// While the garage button has focus, only direction 1 returns to the last selected
		// chapter; other codes are ignored.
		if (garageSelected) {
			if (dir == 1) {
				garageSelected = false;
				garageBtn.deselect();
				chapters[selInd].select();
			}
			return;
		}

		int newSel = selInd;
		if (Globals.dv) {
			if (dir == 3) {
				newSel++;
				// Stepping with direction 3 from index 1 or 3 leaves the grid for the garage
				// button.
				if (newSel == 2 || newSel == 4) {
					chapters[selInd].deselect();
					garageBtn.select();
					garageSelected = true;
					return;
				}
			}
			if (dir == 1) {
				newSel--;
				// From index 2, direction 1 would reach 1, so the move is refused.
				if (newSel == 1) return;
			}
			if (dir == 0) {
				newSel += nx;
				// From 2 or 3, adding nx reaches 4 or more, so the move is refused.
				if (newSel >= nx*ny) return;
			}
			if (dir == 2) {
				newSel -= nx;
			}
			if (newSel<0) return;
		} else {
			if (dir == 0) {
				newSel++;
			}
			if (dir == 1) {
				newSel-= nx;
			}
			if (dir == 2) {
				newSel--;
			}
			if (dir == 3) {
				newSel+= nx;
			}
			// An out-of-range move keeps the selection, except direction 3, which moves to the
			// garage. For example, from index 2, direction 3 gives 4.
			if (newSel>= nx*ny || newSel<0) {
				newSel = selInd;
				if (dir == 3) {
					chapters[selInd].deselect();
					garageBtn.select();
					garageSelected = true;
					return;
				}
			}
		}

		chapters[selInd].deselect();
		chapters[newSel].select();
		selInd = newSel;
		Globals.chapter = selInd;
	}

	public void pickChapter (int ind) {
		Globals.chapter = ind;
		levelsGrid.deselect(false);
	}

	public bool isSelectedAvailable (){
		return chapters[selInd].available;
	}

	public void showOff () {
		for (int i= 0; i<chapters.Length; i++) {
			// Delays stagger the drop-in at 0, 0.05, 0.1 and 0.15 for four tiles.
			chapters[i].showOff(i*0.05f);
		}
		if (Globals.dv) {
			// Called after each tile's form(), so this text replaces the unlock count on tiles 2
			// and 3.
			chapters[2].setDemoText();
			chapters[3].setDemoText();
		}
			
	}

	public void form () {
		for (int i= 0; i<chapters.Length; i++) {
			chapters[i].form();
		}
		if (Globals.dv) {
			chapters[2].setDemoText();
			chapters[3].setDemoText();
		}
	}

	// Update is called once per frame
	void Update () {
	
	}
}
