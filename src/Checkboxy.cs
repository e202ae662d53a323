using UnityEngine;

/// <summary>
/// A settings checkbox: the value stored in Settings under propertyName is 1 (on) or 0 (off), and
/// mark is shown while it is on.
/// </summary>
public class Checkboxy : MonoBehaviour {

	public string propertyName;
	public GameObject mark;

	void OnMouseDown() {
		toggle();
	}

	public void toggle() {
		float v = Settings.getValue(propertyName) > 0 ? 0 : 1;
		Settings.setValue(propertyName, v, false);
		mark.SetActive(v > 0);
	}

	public void updateValue() {
		mark.SetActive(Settings.getValue(propertyName) > 0);
	}
}
