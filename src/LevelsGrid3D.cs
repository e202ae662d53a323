/*
 * Lays out a grid of LevelItem3D tiles, 4 by 3 in mode 0 and 3 by 1 in mode 1, and manages paging,
 * selection and level start. Selecting a tile hides it and moves the LevelItem3DSelected panel to
 * its rest position. Nearby tiles slide aside, a row line grows, and the camera pivot yaws toward
 * the tile. Shared state connects these steps: selInd, a 1-based tile number; prev, the hidden
 * tile; page and ppage; and showingOff and starting, which block input. deselect does nothing
 * while any iTween runs on this object.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelsGrid3D : MonoBehaviour {

	public GameObject levelItem;
	public LevelItem3DSelected li3DSel;

	public GameObject arrowLeft;
	public GameObject arrowRight;
	public Transform camPivot;

	public GameObject[] lines;

	List<GameObject> items = new List<GameObject>();

	/// <summary>
	/// Distance between tile centres, in both the row and column directions.
	/// </summary>
	float gap = 4.5f;

	int nx = 4;
	int ny = 3;

	/// <summary>
	/// 0 is the regular level grid, and 1 is a three-tile row; mode also selects the trueInd
	/// formula and the level type that selectInd accepts.
	/// </summary>
	public int mode;

	/// <summary>
	/// 1-based number of the selected tile; a real deselect sets it to -1.
	/// </summary>
	int selInd = 1;
	/// <summary>
	/// Page whose numbers the tiles currently show; updPage compares it with page.
	/// </summary>
	int ppage;
	int page;
	Vector3 pos;
	Quaternion camRot;

	Quaternion rot = new Quaternion();
	Vector3 selScale = new Vector3();

	/// <summary>
	/// Tile hidden under the detail panel; it is shown again on the next select or deselect.
	/// </summary>
	GameObject prev;
	internal Welcome3DItem isleBtn;
	
	public void Init()
	{
        if (mode == 1)
        {
            nx = 3;
            ny = 1;
        }

		// Centring offsets. In mode 0, x = 3 * 4.5 = 13.5, so halfWidth = 6.75, and y = 9, so
		// halfHeight = 4.5.
		float x = (nx-1) * gap;
		float y = (ny-1) * gap;
		float halfWidth = 0.5f * x;
		float halfHeight = 0.5f * y;

		for (int j=0;j<ny;j++)
		{
			for (int i=0;i<nx;i++)
			{
				// Row-major index, so in mode 0 tile (i 2, j 1) is 6 and is labelled 7.
				int ind = j * nx + i;
				GameObject go = Instantiate(levelItem);
				go.transform.SetParent(transform);
                // Columns go along local z and rows downward along y.
                go.transform.localPosition = new Vector3(0, -j * gap, i*gap);
                go.GetComponent<LevelItem3D>().SlowInit(ind+1, i, j);
                
                items.Add(go);
			}
		}

		// Raising the grid by halfHeight centres its rows vertically; only mode 0 also shifts z to
		// centre the columns.
		pos = new Vector3(0, halfHeight, transform.localPosition.z);

		if (mode == 0) {
			pos.z-=halfWidth;
		}

		transform.localPosition = pos;

		// Each arrow sits 4 units beyond the outermost column centre.
		arrowLeft.transform.localPosition = new Vector3 (0, 0, -halfWidth-4f);
		arrowRight.transform.localPosition = new Vector3 (0, 0, halfWidth+4f);

		li3DSel.SlowInit ();

		for (int i=0; i<lines.Length; i++) {
			lines[i].SetActive(false);
		}
	}
	
	public void pageLeft()
	{
		page--;
		// Pages are clamped to 0 and 1, and a press at the edge returns before any update or arrow
		// spin.
		if (page < 0) {
			page = 0;
			return;
		}
		updPage();

		// The arrow spins half a turn about x while the tiles relabel.
		iTween.ValueTo(gameObject, iTween.Hash("from", 0,  "to", 180,"onupdate", "onUpdateLeftTween","oncomplete", "onCompleteTween", "easeType", "easeInOutSine", "time", 0.5f, "ignoretimescale", true));
	}

	public void pageRight()
	{
		page++;
		if (page > 1) {
			page = 1;
			return;
		}
		updPage();

		iTween.ValueTo(gameObject, iTween.Hash("from", 0,  "to", 180,"onupdate", "onUpdateRightTween","oncomplete", "onCompleteTween", "easeType", "easeInOutSine", "time", 0.5f, "ignoretimescale", true));
	}

	void onUpdateLeftTween(float v)
	{
		rot.eulerAngles = new Vector3 (v, 270, 0);
		arrowLeft.transform.localRotation = rot;
	}
	
	void onUpdateRightTween(float v)
	{
		rot.eulerAngles = new Vector3 (v, 90, 0);
		arrowRight.transform.localRotation = rot;
	}


	void updPage()
	{
		Debug.Log ("UPD PAGE " + page + "," + ppage);
		// Returns when the page is unchanged, so repeated calls do not spin tiles again.
		if (ppage == page) {
			return;
		}
        bool foundSel = false;
		// A fake deselect keeps selInd, so the same slot can be reselected on the new page.
		deselect (true);
		for (int j=0;j<ny;j++)
		{
			for (int i=0;i<nx;i++)
			{
				int ind = j * nx + i;
				// For example, mode 0 page 1 relabels tile slot 0 as 13.
				items [ind].GetComponent<LevelItem3D> ().changeInd (page * ny * nx + ind + 1);
                if (ind == selInd - 1)
                {
                    foundSel = true;
                }
			}
		}
		ppage = page;
        if (foundSel)
        {
            select(items[selInd - 1]);
        }
	}

	public void scroll(float v)
	{
		setScrollTo(pos.y + v);
	}

	public void setScrollTo(float v)
	{
		pos.y = v;
		// The clamp runs from gap up to (ny-2)*gap. In mode 0 both bounds are 4.5, so y always
		// ends at 4.5. In mode 1 the upper bound, -4.5, is applied last and wins.
		if (pos.y < gap) {
			pos.y = gap;
		}
		if (pos.y > (ny-2)*gap) {
			pos.y = (ny-2)*gap;
		}
		transform.localPosition = pos;
	}

	bool showingOff;
	internal void showOff()
	{
        // Locks or unlocks the island button before the tiles are re-formed.
        checkIsleBtn();
		deselect (false);
		for (int j=0;j<ny;j++)
		{
			for (int i=0;i<nx;i++)
			{
				int ind = j * nx + i;
                LevelItem3D li = items[ind].GetComponent<LevelItem3D>();
                // trueInd must be set before changeInd, because changeInd calls form, which reads
                // it.
                li.trueInd = getTrueInd(ind);
				li.changeInd (ind + 1);
			}
		}
		// showingOff blocks navigation and selection until afterShowOff runs 0.7 s later and
		// selects the current level.
		li3DSel.form ();
		showingOff = true;

		LeanTween.delayedCall (gameObject, 0.7f, afterShowOff);
	}

    internal int showingStar = 0;

    int getTrueInd(int ind)
    {
        // Mode 0 counts levelsInChapter per chapter. Mode 1 counts three per chapter from base 48,
        // or from base 24 with dv set. For example, chapter 1 in mode 1 without dv gives 51 plus
        // the slot.
        int i = Globals.chapter * Globals.levelsInChapter + ind;
        if (mode == 1)
        {
            i = 48 + Globals.chapter * 3 + ind;
        }
        if (mode == 1 && Globals.dv)
        {
            i = 24 + Globals.chapter * 3 + ind;
        }
        return i;
    }

    internal void showStarInfo(int s = 0)
    {
        showingStar = s;
        li3DSel.showStarInfo(s);
    }

    public void rudeShowOffSkiping()
    {
        for (int j = 0; j < ny; j++)
        {
            for (int i = 0; i < nx; i++)
            {
                int ind = j * nx + i;
                // Ends every spin at once with its label swapped, then selects without waiting for
                // the delayed call.
                items[ind].GetComponent<LevelItem3D>().stopChanging();
            }
        }
        afterShowOff();
    }

    private void afterShowOff()
    {
        showingOff = false;
        selectInd();
    }

    public void form()
    {
        checkIsleBtn();
        for (int j = 0; j < ny; j++)
        {
            for (int i = 0; i < nx; i++)
            {
                int ind = j * nx + i;
                LevelItem3D li = items[ind].GetComponent<LevelItem3D>();
                li.trueInd = getTrueInd(ind);
                li.form();
            }
        }
        li3DSel.form();
    }

	void checkIsleBtn()
	{
        if (isleBtn != null)
        {
			// The button unlocks once slot 11 of the current chapter's levels has any star.
			if (Globals.getLevelStars (Globals.chapter*Globals.levelsInChapter+11) > 0) {
				isleBtn.unlockIt();
			} else {
				isleBtn.lockIt();
			}
		}
	}

	void camTweenTo(float yaw, float t = 0.4f)
	{
		// Stops every iTween on this object, including an arrow spin or a panel jiggle, before the
		// camera tween starts.
		iTween.Stop (gameObject);
		float startYaw = camRot.eulerAngles.y;
		// Maps the start yaw into the -180 to 180 range, so 350 becomes -10 and the tween to 0
		// takes the short way.
		if (startYaw > 180) {
			startYaw -= 360;
		}
		iTween.ValueTo(gameObject, iTween.Hash("from", startYaw,  "to", yaw,"onupdate", "onUpdateXTween","oncomplete", "onCompleteTween", "easeType", "easeInOutSine", "time", t, "ignoretimescale", true));
	}

	void onUpdateXTween(float yaw)
	{
		camRot.eulerAngles = new Vector3 (0, yaw, 0);
		camPivot.localRotation = camRot;
	}

	public void deselect(bool fake = false)
	{
		// Ignored while any iTween runs here. pageLeft and pageRight call updPage before starting
		// their arrow tween, so their own tween does not block this call.
		if (iTween.Count(gameObject) > 0) {
			return;
		}
		showingOff = false;

		// A fake deselect keeps selInd; a real one sets it to -1.
		if (!fake) {
			selInd = -1;
		}
		if (prev != null) {
			prev.SetActive (true);
		}
		li3DSel.gameObject.SetActive (false);
		for (int j=0;j<ny;j++)
		{
			for (int i=0;i<nx;i++)
			{
				int ind = j * nx + i;
				items [ind].GetComponent<LevelItem3D> ().back ();
			}
		}
		camTweenTo (0, 0.4f);

		for (int i=0; i<lines.Length; i++) {
			lines[i].SetActive(false);
		}

        // Also cancels the pending afterShowOff call that showOff scheduled on this object.
        LeanTween.cancel(gameObject);
	}

    internal void cancelCamInvoke()
    {
        LeanTween.cancel(gameObject);
    }
	public void keyMode()
	{
		selectInd();
	}

	public void mouseMode()
	{
	}
	

	/// <summary>
	/// dir 0 is right, 1 up, 2 left and 3 down. target is 0-based. Only the whole grid is
	/// bounds-checked, so left and right moves wrap to the adjacent row.
	/// </summary>
	public void navigate(int dir)
	{
		if (showingOff || starting) {
			return;
		}

		// While the island button holds focus, only dir 2 returns to the grid; every other
		// direction is ignored.
		if (isleBtn != null && isleBtn.isSelected)
        {
			if (dir == 2)
            {
				isleBtn.deselect();
				select();
			}
            return;
		}

		int target = selInd-1;
		if (dir == 0) {
			target += 1;
			// In a four-wide grid, moving right from the last column gives target%4 == 0. For
			// example, selInd 4 gives target 4. The island button then takes focus, and selInd
			// drops to 3, so the later select() with no argument reads items[3], which is tile 4
			// again. A locked button keeps the selection where it is.
			if (isleBtn != null && target%4 == 0) {
				if (!isleBtn.isLocked)
                {
					isleBtn.select();
					deselect(true);
					selInd -= 1;
				}
				return;
			}
		}
		if (dir == 1) {
			target -= nx;
		}
		if (dir == 2) {
			target -= 1;
		}
		if (dir == 3) {
			target += nx;
		}
		// A move that leaves the grid keeps the current tile; a move sideways from a row edge
		// lands in the next or previous row.
		if (target < 0 || target >= nx * ny) {
			target = selInd-1;
		}
		selectInd (target);
	}
	
	public void selectInd(int ind = -1)
	{
		if (starting) {
			return;
		}
		// With no index given, it selects the tile of Globals.cLevel if that level belongs to this
		// chapter (1-based in LevelData) and to this mode's type. Otherwise it selects the first
		// tile.
		if (ind < 0) {
			ind = Globals.cLevel;
			LevelData ld = Globals.getLevelData(ind);
			if (ld.chapter != Globals.chapter+1 || ld.type != mode) {
				ind = 0;
			} else 
			{
				ind = ld.ind-1;
			}
		}
		if (ind >= items.Count) {
			return;
		}
		select (items [ind]);
	}

	internal void confirm()
	{
		if (starting) {
			return;
		}
        // The lock's visibility, set by the panel's form, decides whether to start the level or
        // show a hint.
        if (!li3DSel.levelLock.activeSelf)
        {
            Globals.game.prewarmLevel();

            // starting blocks input until startLevel runs 0.5 s later, while the play button
            // shakes.
            starting = true;
            LeanTween.delayedCall(0.5f, startLevel);
            li3DSel.shakePlayBtn();
        }
        else
        {
            LevelData ld = Globals.currentLevel;
            // Only type 0 levels give hints: chapter 1 levels 2 and 3 show hint 5, levels numbered
            // a multiple of 4 show hint 3, and other levels show hint 4.
            if (ld.type == 0)
            {
                if (ld.chapter == 1)
                {
                    if (ld.ind == 2 || ld.ind == 3)
                    {
                        Globals.game.gui.showUnlockHint(5);
                        return;
                    }
                }
                if (ld.ind % 4 == 0)
                {
                    Globals.game.gui.showUnlockHint(3);
                }
                else
                {
                    Globals.game.gui.showUnlockHint(4);
                }
            }
        }
	}

	bool starting;
	void startLevel()
	{
		starting = false;
		Globals.game.startLevel ();
		Globals.game.music.forceChangeMusic ();
	}

	internal void select(GameObject go = null)
	{
		if (showingOff || starting) {
			return;
		}
		if (go == null) {
			go = items [selInd];
		}

		// Selecting the panel itself confirms the shown level.
		if (go == li3DSel.gameObject) {
			confirm ();
			return;
		}

		if (prev != null) {
			prev.SetActive (true);
		}
		if (!li3DSel.gameObject.activeSelf) {
			li3DSel.gameObject.SetActive (true);
		}
		LevelItem3D li = go.GetComponent<LevelItem3D> ();
		selInd = li.ind;
		li3DSel.gameObject.transform.localPosition = li.origPos;
		go.SetActive (false);
		prev = go;

		int lineInd;
        for (lineInd = 0; lineInd < lines.Length; lineInd++)
        {
            if (lineInd == Mathf.Floor((selInd - 1) / 4))
            {
                if (!lines[lineInd].activeSelf)
                {
                    lines[lineInd].SetActive(true);
                    lines[lineInd].transform.localScale = new Vector3(1, 1, 0);
                    LeanTween.scaleZ(lines[lineInd], 1, 0.5f).setUseEstimatedTime(true);
                }
            }
            else
            {
                lines[lineInd].SetActive(false);
            }
        }

		if (mode == 0) {
			// The camera yaw goes from 4 at the left column to -4 at the right; in a 4-wide grid,
			// indX 1 gives -4 + 8*2/3, about 1.33.
			camTweenTo (-4f + 8f * (nx - li.indX - 1)/(nx-1));
		}

		// The panel's form reads Globals.cLevel, so it is set first.
		Globals.cLevel = li.trueInd;
		li3DSel.form ();
		int rad = 1;
		int minX = li.indX - rad;
		int minY = li.indY - rad;
		int maxX = li.indX + rad + 1;
		int maxY = li.indY + rad + 1;
		if (maxX > nx) {
			maxX = nx;
		}
		if (maxY > ny) {
			maxY = ny;
		}
		if (minX < 0) {
			minX = 0;
		}
		if (minY < 0) {
			minY = 0;
		}
		float scale = 0.5f;
		for (int j=0;j<ny;j++)
		{
			for (int i=0;i<nx;i++)
			{
				int ind = j * nx + i;
				if (i >= minX && i < maxX && j >= minY && j < maxY && ind != li.ind-1)
				{
                    // Within the 3x3 window, a neighbour gets 1 on each axis where it differs,
                    // signed away from the selected tile. Same row or column gives 0. For example,
                    // the tile up and to the left slides by offX -0.5 and offY +0.5.
                    float cx = rad + 1 - Mathf.Abs(li.indX - i);
					float cy = rad + 1 - Mathf.Abs(li.indY - j);
					if (li.indX > i)
                    {
						cx = -cx;
						
					}
					if (li.indY > j)
                    {
						cy = -cy;
					}
					if (i == li.indX) {
						cx = 0;
					}
					if (j == li.indY) {
						cy = 0;
					}

					items[ind].GetComponent<LevelItem3D>().off (scale * cx, -scale * cy);
				} else
                {
					// Tiles outside the window, and the hidden selected tile, return home.
					items[ind].GetComponent<LevelItem3D>().back ();
				}
			}
		}

		Jiggle ();
	}

	void Jiggle()
	{
		// Pops the panel from 0.8 to full size on y and z over 0.2 s.
		iTween.ValueTo(gameObject, iTween.Hash("from", 0.8f,  "to", 1f,"onupdate", "onUpdateTween","oncomplete", "onCompleteTween", "easeType", "easeInOutSine", "time", 0.2f, "ignoretimescale", true));
	}

	void onUpdateTween(float v)
	{
		selScale.Set (1, v, v);
		li3DSel.gameObject.transform.localScale = selScale;
	}

	void onCompleteTween()
	{
	}

	// Use this for initialization
	void Start () {
		Init ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
