/*
 * Pages a level grid horizontally, with each page 500 units wide. Pages change through the arrow
 * buttons or by dragging the mouse. SlowInit gives each item its index, counts the pages and sets
 * the drag limits. updateData refreshes the items and the panel, then moves to the page that holds
 * the selected item. A page change from an arrow button sets cancelDrag, which blocks dragging
 * until the tween finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class LevelSelect : MonoBehaviour {	
    int page = 0;
    int lastPage = 4;
    bool inited;
    public List<LevelItem> items = new List<LevelItem>();
    /// <summary>
    /// Replaced in SlowInit by the limit worked out from the number of pages.
    /// </summary>
    float right = 100f;
    bool cancelDrag;
    Vector3 tmp;
    float pmx;
    float mdx;
    public GameObject arrowLeft;
    public GameObject arrowRight;
    public RectTransform grid;
    List<GameObject> grids = new List<GameObject>();
    float left;
    int ppage;

    public void SlowInit() {
        if (inited) {
            return;
        }
        inited = true;
        for (int i = 0; i < items.Count; i++) {
            if (items[i] != null) {
                items[i].init(i);
            }
        }
        foreach (Transform c in grid) {
            grids.Add(c.gameObject);
        }
        lastPage = grid.childCount - 1;
        left = grid.anchoredPosition.x;
        // For example, left 0 with three page children gives lastPage 2 and right -1000.
        right = left - 500 * lastPage;
    }

    public void nextPage() {
        cancelDrag = true;
        page++;
        // Pressing an arrow past the last page clamps the page and does not start a tween.
        if (page > lastPage) {
            page = ppage = lastPage;
        } else {
            moveToPage();
        }
    }

    public void prevPage() {
        cancelDrag = true;
        page--;
        if (page < 0) {
            page = ppage = 0;
        } else {
            moveToPage();
        }
    }

    void moveToPage(bool slow = false) {
        if (page == 0) {
            arrowLeft.SetActive(false);
        } else {
            arrowLeft.SetActive(true);
        }
        if (page == lastPage) {
            arrowRight.SetActive(false);
        } else {
            arrowRight.SetActive(true);
        }
        ppage = page;
        updateGrids();
        // Duration grows with distance at 0.0012 s per unit, so 500 units take 0.6 s. The slow
        // snap uses 0.004 s per unit, which makes it 2 s.
        float t = 0.0012f * Mathf.Abs(-500 * page - grid.anchoredPosition.x);
        if (slow) {
            t = 0.004f * Mathf.Abs(-500 * page - grid.anchoredPosition.x);
        }
        if (t == 0f) {
            return;
        }
        // The tween ignores the time scale, so paging still animates while the game is paused.
        iTween.ValueTo(gameObject, iTween.Hash("from", grid.anchoredPosition.x, "to", -500 * page, "time", t, "onupdate", "updateGridPos", "oncomplete", "onTweenComplete", "easeType", "easeOutExpo", "ignoretimescale", true));
    }

    void updateGrids() {
    }

    void updateGridPos(float v) {
        tmp = grid.anchoredPosition;
        tmp.x = v;
        grid.anchoredPosition = tmp;
    }

    void onTweenComplete() {
        cancelDrag = false;
    }

    public void updateData() {
        if (!inited) {
            SlowInit();
        }
        float px = 0f;
        foreach (LevelItem i in items) {
            if (i != null) {
                i.check();
                if (i.tg.isOn) {                    
                    px = i.transform.parent.GetComponent<RectTransform>().anchoredPosition.x;
                }
            }
        }

		LevelPanel.single.updateData ();
        // The page is taken from the x position of the parent page; 1000 gives page 2. The added 1
        // keeps a value like 999.9 on page 2.
        page = Mathf.FloorToInt((px+1f)/500f);
        moveToPage();
    }
	
	void Update () {
        // Dragging is ignored while a tween started by an arrow button is running.
        if (!gameObject.activeSelf || cancelDrag) {
            return;
        }
        if (Input.GetMouseButtonDown(0)) {
            pmx = Input.mousePosition.x;
            mdx = Input.mousePosition.x;
        }
        if (Input.GetMouseButton(0)) {
            Vector3 p = grid.anchoredPosition;
            // The grid follows the mouse's horizontal movement since the last frame.
            p.x += (Input.mousePosition.x-pmx);
            // The grid is kept between the first and the last page.
            if (p.x < right) p.x = right;
            if (p.x > left) p.x = left;
            grid.anchoredPosition = p;

            pmx = Input.mousePosition.x;
            // Adding 250 rounds to the nearest page. For example, left 0 and x -760 give 1010/500
            // = 2.
            page = (int)((left - p.x + 250) / 500);

            if (page != ppage) {                
                updateGrids();
            }
            ppage = page;
            if (page < 0) {
                page = 0;
            } 

            if (page > lastPage) {
                page = lastPage;
            }
        }
        // pmx follows the mouse and mdx keeps the press position, so this is the total drag. A
        // drag of more than 5 px snaps to the nearest page; a plain click does not.
        if (Input.GetMouseButtonUp(0) && Mathf.Abs(pmx - mdx) > 5) {
            moveToPage(true);
        }
	}
}
