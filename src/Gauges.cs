/*
 * Updates the driving HUD: speed as a whole number, gear as text and RPM as the vertical scale of
 * a bar.
 */
using UnityEngine;
using UnityEngine.UI;

public class Gauges : MonoBehaviour {
    public Text speed;
    public Text gear;
    public RectTransform rpm;
    Vector3 rpmScale;

    void Start() {
        // The starting scale is kept so that setRPM changes only y and leaves x and z as they
        // were.
        rpmScale = rpm.localScale;
	}

    public void setRPM(float v) {
        rpmScale.y = v;
        rpm.localScale = rpmScale;
    }

    public void setGear(int v) {
        // Gear value 6 is shown as "R"; every other value is shown as its number.
        if (v == 6) {
            gear.text = "R";
        } else {
            gear.text = v.ToString();
        }
    }

    public void setSpeed(float v) {
        speed.text = v.ToString("F0");
    }
}
