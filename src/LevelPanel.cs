/*
 * Shows the details of the level in Globals.cLevel: icon, best time, three stars plus a cup slot,
 * and lock state. SlowInit runs once. It sets the shared single instance, fills the panel, hides
 * the cup slot and loads the icons from Resources. LevelItem and LevelSelect call updateData
 * through single whenever the selection changes. The hover handlers show star-time hints unless
 * the level is locked.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelPanel : MonoBehaviour {
    /// <summary>
    /// Set in SlowInit; other scripts check it for null before using it.
    /// </summary>
    public static LevelPanel single;
    public Sprite emptyStar;
    public Sprite fullStar;
    public Sprite emptyCup;
    public Sprite fullCup;
    public Image[] stars;
    public Text bestTime;
    public Image icon;
    public GameObject lockIcon;
    public Button playButton;
    bool locked;
    /// <summary>
    /// Icons are indexed by level number. Any cLevel of 25 or more falls back to noicon.
    /// </summary>
    Sprite[] icons = new Sprite[25];
    Sprite noicon;
    bool inited;

    public void updateData() {
        if (icons.Length > Globals.cLevel) {
            icon.sprite = icons[Globals.cLevel];                
        } else {
            icon.sprite = noicon;
        }
        showBestTime();
        // Returns the earned count for the current level; 4 means the cup has been earned as well.
        int c = Globals.getLevelStars (-1, -1, false);
		for (int i = 0; i < 4; i++) {
			if (i < c) {                
                // For example, c = 2 gives two full stars, an empty third star and an empty cup; c
                // = 4 fills all four slots.
                stars[i].sprite = (i != 3) ? fullStar : fullCup;
			} else {
                stars[i].sprite = (i != 3) ? emptyStar : emptyCup;
			}
		}
        // The cup slot is shown when cups are enabled or when this level's cup has already been
        // won.
        if (Globals.cupEnabled) {
            enableCup();
        } else {
            if (c != 4) {
                disableCup();
            } else {
                enableCup();
            }
        }
        // check runs last so that, for a locked level, its unlock message replaces the best time.
        check();
    }

    public void check() {
        locked = !Globals.getLevelAvailability(-1);
        lockIcon.SetActive(locked);
        if (locked) {
            playButton.interactable = false;
            icon.color = new Color(1f, 1f, 1f, 0.5f);
            // A locked level shows its unlock requirement in place of the best time.
            bestTime.text = "Stars to unlock: " + Globals.getLevelUnlockStars(-1);
        } else {
            playButton.interactable = true;
            icon.color = new Color(1f, 1f, 1f, 1f);
        }
    }

    public void showBestTime() {        
        bestTime.text = "Best time:   "+Globals.fframesToTime(Globals.getLevelTime());
    }

    public void showOneStarTime() {
        showStarsTime(1);
    }

    public void showTwoStarsTime() {
        showStarsTime(2);
    }

    public void showThreeStarsTime() {
        showStarsTime(3);
    }

    public void showCupTime() {
        showStarsTime(4);
    }

    void showStarsTime(int v) {
        // While the level is locked, hover hints leave the unlock message in place.
        if (locked) {
            return;
        }
        if (v != 4) {
            // For example, v = 2 shows "2 stars:  " followed by times[1].
            bestTime.text = v+" star"+((v > 1) ? "s" : "")+":  "+Globals.levels[Globals.cLevel].times[v-1];
        } else {
            bestTime.text = "Get 3 stars with cockpit camera";
        }
    }

    public void enableCup() {
        // The guard keeps the slots from being moved again while the cup is already shown.
        if (stars[3].gameObject.activeSelf) {
            return;
        }
        stars[3].gameObject.SetActive(true);
        for (int i = 0; i < 4; i++) {
            Vector3 p = stars[i].transform.localPosition;
            // Four slots are spaced 50 apart and centred at x = -75, -25, 25, 75.
            p.x = -75 + i * 50;
            stars[i].transform.localPosition = p;
        }
    }

    public void disableCup() {
        if (!stars[3].gameObject.activeSelf) {
            return;
        }
        stars[3].gameObject.SetActive(false);
        for (int i = 0; i < 4; i++) {
            Vector3 p = stars[i].transform.localPosition;
            // With the cup hidden, the three visible slots are centred at -50, 0, 50.
            p.x = -50 + i * 50;
            stars[i].transform.localPosition = p;
        }
    }

    public void SlowInit() {
        if (inited) {
            return;
        }
        inited = true;
        single = this;
        updateData();        
        disableCup();

        foreach (Sprite sprite in Resources.LoadAll<Sprite> ("LevelIcons")) {
            if (sprite.name == "NoIcon") {
                noicon = sprite;
            } else {
                // Every sprite except NoIcon must have, from its sixth character on, a number from
                // 0 to 24. A name that does not parse throws FormatException, and a larger number
                // falls outside the array.
                icons[int.Parse(sprite.name.Substring(5))] = sprite;
            }
        }
    }

    void Update () {
    }
}
