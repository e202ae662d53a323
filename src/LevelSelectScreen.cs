/*
 * Coordinates the level screen's grid, details panel and credits. SlowInit runs once: it caches
 * the three components and initialises the grid and the panel. updateData sets the chapter-2
 * colour and refreshes the grid, which in turn refreshes the panel. spaceSignal starts the
 * selected level, or steps through the credits when they are open.
 */
using UnityEngine;

public class LevelSelectScreen : MonoBehaviour {
    public GameObject levelPanel;
    public GameObject levelsGrid;
    public GameObject credits;        
    public GameObject chapter2Color;

    LevelSelect levelsGridScript;
    LevelPanel levelPanelScript;
    Credits creditsScript;

    bool inited;

    public void updateData() {
        // Initialisation is deferred until the screen is first refreshed.
        if (!inited) {
            SlowInit();            
        }        
        if (Globals.chapter == 2) {
            chapter2Color.SetActive(true);
        } else {
            chapter2Color.SetActive(false);
        }
        levelsGridScript.updateData();
    }

    public void showCredits() {
        levelPanel.SetActive(false);
        levelsGrid.SetActive(false);
        credits.SetActive(true);
        creditsScript.go();
    }

    public void hideCredits() {
        levelPanel.SetActive(true);
        levelsGrid.SetActive(true);
        credits.SetActive(false);
    }

    public void spaceSignal() {
        if (credits.activeSelf) {
            // The first press crossfades from results to authors; a press after that closes the
            // credits.
            if (creditsScript.finished) {
                hideCredits();
            } else {
                creditsScript.next();
            }
        } else {
            Globals.game.startLevel();
        }
    }

    public void SlowInit() {
        if (inited) {
            return;
        }
        inited = true;
        levelsGridScript = levelsGrid.GetComponent<LevelSelect>();
        levelsGridScript.SlowInit();
        levelPanelScript = levelPanel.GetComponent<LevelPanel>();
        levelPanelScript.SlowInit();
        creditsScript = credits.GetComponent<Credits>();
    }
}
