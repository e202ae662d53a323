/*
 * Drives one level button built on a Toggle. init stores the index and the shared GUI AudioSource,
 * then calls check. check shows the normal or the off sprite depending on availability, fills in
 * the stars and turns the toggle on for the current level. Clicking an item whose toggle is on
 * selects that level, plays a click and refreshes LevelPanel.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelItem : MonoBehaviour {
    public Texture2D handCursor;
    Image target;
    AudioSource asc;
    /// <summary>
    /// The cursor hotspot sits 6 pixels to the right of the texture's top-left corner.
    /// </summary>
    Vector2 hotPoint = new Vector2(6f, 0f);
    public UnityEngine.UI.Text cap;
    public int ind;
    public Image[] stars = new Image[3];
    public Sprite empty;
    public Sprite full;
    public Toggle tg;
    public Sprite normal;
    public Sprite off;
    public Sprite gold;	

    public void init(int index) {
        tg = GetComponent<Toggle>();
        asc = GameObject.Find("_Gui").GetComponent<AudioSource>();
        target = tg.targetGraphic as Image;        
        ind = index;
        check();
    }

    public void check() {
        if (Globals.getLevelAvailability(ind)) {
            enable();
        } else {
            disable();
        }
        setStars(Globals.getLevelStars(ind));
        // This only ever turns a toggle on; it never switches others off.
        if (Globals.cLevel == ind && !tg.isOn) {
            tg.isOn = true;
        }
    }

    public void disable() {
        target.sprite = off;
    }

    public void enable() {
        target.sprite = normal;
    }

    public void mouseEnter() {
        Cursor.SetCursor(handCursor, hotPoint, CursorMode.Auto);
    }

    public void mouseExit() {
        Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
    }

    void setStars(int v) {
        // Fills the first v of the three stars; for example, v = 2 gives full, full, empty. v = 4
        // fills all three.
        for (int i = 0; i < 3; i++) {
            if (i < v) {
                stars[i].sprite = full;
            } else {
                stars[i].sprite = empty;
            }
        }

        // This relies on check having set normal or off just before. A locked item keeps its off
        // sprite, while an available one shows gold only when v is 4.
        if (target.sprite != off) {
            if (v == 4) {
                target.sprite = gold;
            } else {
                target.sprite = normal;
            }
        }
    }

    public void onClick() {
        // Does nothing before init has run, and reacts only when the toggle ends up on.
        if (asc != null && tg != null && tg.isOn) {
            // Adds the chapter offset of 25 levels per chapter; for example, chapter 2 and index 3
            // give level 28.
            Globals.cLevel = ind+(Globals.chapter-1)*25;
            asc.PlayOneShot(asc.clip);
            if (LevelPanel.single != null) {
                LevelPanel.single.updateData();
            }
        }
    }

    void Update () {
    }
}
