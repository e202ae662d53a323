/*
 * Fills the detail panel that replaces the selected tile in the level grid. form reads
 * Globals.cLevel and sets the icon, the lock or play button, the best time, the stars or wheel,
 * the box material and the leaf. SlowInit must run first, because form reads icons and noicon from
 * the arrays it loads. showStarInfo then swaps the best-time line for a star's time text.
 */
using UnityEngine;

public class LevelItem3DSelected : MonoBehaviour {

	public TextMesh best;
	public GameObject levelLock;
	public GameObject playBtn;
	public GameObject wheel;
	public Transform starsPos;

	public MeshRenderer boxMesh;
	public Material icon;

	public MeshRenderer[] stars;
	public Material starMat;
	public Material starEmptyMat;

	public GameObject leaf;

	Texture[] icons;
	Texture noicon;

	Vector3 playBtnScale;

	public void form()
	{
		// Maps cLevel to an icon slot when dv is set. Levels above 23 shift by 24, or by 27 in
		// chapter 1, and lower levels shift by 12 in chapter 1. For example, cLevel 30 in chapter
		// 1 uses icon 57.
		int ind = Globals.cLevel;
        if (Globals.dv)
        {
            if (Globals.cLevel > 23)
            {
                ind = Globals.cLevel + 24;

                if (Globals.chapter == 1)
                {
                    ind = Globals.cLevel + 27;
                }
            }
            else
            {
                if (Globals.chapter == 1)
                {
                    ind = Globals.cLevel + 12;
                }
            }
        }
		// Levels with no icon loaded show the shared NoIcon texture.
		if (icons [ind] != null) {
            icon.mainTexture = icons [ind];
		} else {
            icon.mainTexture = noicon;
		}

		// The best time is written only when the level is unlocked, so a locked level keeps the
		// text left by the previous form or showStarInfo.
		bool levelunlocked = Globals.getLevelAvailability ();
		if (!levelunlocked) {
			levelLock.SetActive (true);
			playBtn.SetActive (false);
		} else {
			levelLock.SetActive (false);
			playBtn.SetActive (true);
            best.text = "Best: " + Globals.fframesToTime(Globals.getLevelTime());
		}

		int s = Globals.getLevelStars ();
		for (int i=0; i<3; i++) {
			if (i < s) {
				stars [i].material = starMat;
			} else {
				stars [i].material = starEmptyMat;
			}
		}

		// A wheeled level uses the enabled material and moves the stars' holder to z -0.48.
		if (s == 4) {
			boxMesh.material = Gui3DColors.getCurrentChapterMaterial ();
			wheel.SetActive (true);
			starsPos.localPosition = new Vector3(0, 0, -0.48f);
		} else {
			if (levelunlocked) {
				boxMesh.material = Gui3DColors.getCurrentChapterMaterial ();
			} else {
				boxMesh.material = Gui3DColors.getCurrentChapterDisabledMaterial ();
			}
			// Clears the _Value highlight on the newly assigned material, as LevelItem3D.deselect
			// does.
			boxMesh.material.SetFloat ("_Value", 0);
			wheel.SetActive (false);
			starsPos.localPosition = new Vector3(0, 0, 0);
		}

        leaf.SetActive(Globals.isCollectedHere(Globals.cLevel));
	}

	public void SlowInit()
	{
        if (Globals.dv)
        {
            // A dv build has 60 icon slots, and other builds have one per entry in Globals.levels.
            icons = new Texture[60];
        }
        else
        {
            icons = new Texture[Globals.levels.Length];
        }
		foreach (Texture t in Resources.LoadAll<Texture>("LevelIcons")) {
			if (t.name == "NoIcon")
            {
				noicon = t;
			} else 
			{
				// Except for NoIcon, each icon name must hold an integer from its sixth character
				// on, or int.Parse throws; numbers at or above the array length are skipped.
				int i = int.Parse(t.name.Substring (5));
				if (i < icons.Length)
                {
					icons[i] = t;
				}
			}
		}
	}

	internal void shakePlayBtn()
	{
        // Jumps to 1.5 times the scale captured in Start, then springs back elastically over 0.5
        // s.
        playBtn.transform.localScale = 1.5f * playBtnScale;
        LeanTween.scale(playBtn, playBtnScale, 0.5f).setEase(LeanTweenType.easeOutElastic);
	}

	void Start()
	{
		playBtnScale = playBtn.transform.localScale;
	}
	
	void Update () {
	
	}

    internal void showStarInfo(int s = 0)
    {
        // 0 shows the best time, 1 to 3 show times[0] to times[2], 4 reuses times[2], and any
        // other value leaves the text unchanged.
        if (s == 0)
        {
            best.text = "Best: " + Globals.fframesToTime(Globals.getLevelTime());
        }
        if (s == 1)
        {
            best.text = Globals.levels[Globals.cLevel].times[0];
        }
        if (s == 2)
        {
            best.text = Globals.levels[Globals.cLevel].times[1];
        }
        if (s == 3)
        {
            best.text = Globals.levels[Globals.cLevel].times[2];
        }
        if (s == 4)
        {
            best.text = Globals.levels[Globals.cLevel].times[2];
        }
    }
}
