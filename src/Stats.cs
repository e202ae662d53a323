/*
 * Formats game statistics into text slots indexed by the Stat value and adds units. toggle shows
 * or hides the stats content, and goldWheelHint asks the GUI to show unlock hint 6.
 */
using UnityEngine;
using UnityEngine.UI;

public class Stats : MonoBehaviour {
    public Text[] values;
    public GameObject content;
    bool shown;

    public void goldWheelHint() {
        Globals.game.gui.showUnlockHint(6);
    }

    internal void setStat(Stat stat, float value) {
        string s = string.Empty;
        if (stat == Stat.Dist) {
            s = "km";
            // Divides by 1000 and keeps one decimal: 12345 becomes round(123.45) = 123, so 12.3
            // km.
            value = 0.1f * Mathf.Round(0.01f*value);
        }
        if (stat == Stat.Stars) {
            s = "/180";
        }
        if (stat == Stat.Wheels || stat == Stat.Leaves) {
            s = "/60";
        }
        if (stat == Stat.Jump || stat == Stat.Ski) {
            s = "m";
            // Keeps one decimal: 3.47 becomes round(34.7) = 35, so 3.5 m.
            value = 0.1f * Mathf.Round(10f * value);
        }
        // The order of values must match the numeric order of the Stat members.
        values[(int)stat].text = value.ToString() + s;
    }

    void Start () {
        content.gameObject.SetActive(false);
	}

    public void toggle() {
        if (shown) {
            content.gameObject.SetActive(false);
            shown = false;
        } else {
            content.gameObject.SetActive(true);
            shown = true;
        }
    }
}
