/*
 * Drives a stepped slider bar. PB3DHandle reports the dragged x through a delegate, and it is
 * divided by width, clamped to 0..1 and snapped to 1/steps. The result then moves the handle and
 * stretches the fill. A changed value is written to Settings under propertyName, and updateValue
 * reads it back without writing.
 */
using UnityEngine;

public class PB3D : MonoBehaviour {

	public string propertyName;

	public Transform handler;
	public Transform fill;

	public PB3DHandle handlerScript;

	public float value = 0.8f;
	private float prevValue		= 0;

	public float width = 143;
	public int steps = 10;

	void moveHandle(float x) {
		moveHandleNormalized(x / width);
	}

	void moveHandleNormalized(float v) {
		if (v < 0) v = 0;
		if (v > 1) v = 1;
		// Snapping example: with steps 10, an input of 0.83 gives Round(8.3)/10 = 0.8.
		value = Mathf.Round(steps*v)/steps;
		moveHandleToValue();

		if (prevValue != value)
			Settings.setValue(propertyName, value, false);
		prevValue = value;
	}

	public void inc() {
		moveHandleNormalized(value + 1.0f/steps);
	}
	public void dec() {
		moveHandleNormalized(value - 1.0f/steps);
	}

	void moveHandleToValue() {
		handler.localPosition = new Vector3(value*width, handler.localPosition.y, handler.localPosition.z);
		fill.localScale = new Vector3(198*(value), fill.localScale.y, fill.localScale.z);
	}

	public void updateValue() {
		value = Settings.getValue(propertyName);
		prevValue = value;
		moveHandleToValue();
	}

	void Start () {
		handlerScript.handleDelegate = moveHandle;
		moveHandleToValue();
	}

}
