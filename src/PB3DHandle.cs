/*
 * Turns mouse drags on a handle into x positions in the parent's local space for a listener.
 * OnMouseDown records the handle's screen depth and its offset from the cursor's world point.
 * OnMouseDrag reuses both, only when the cursor's x changed, and then invokes handleDelegate.
 */
using UnityEngine;

public class PB3DHandle : MonoBehaviour {

	public delegate void SimpleDelegate(float x);
	public SimpleDelegate handleDelegate;

	public Camera cam;

	Vector3 screenPoint;
	Vector3 offset;

	bool changed = false;

	void OnMouseDown() {
		if (cam == null)
			cam = Camera.main;
		Vector3 curPos = transform.position;

		screenPoint = cam.WorldToScreenPoint(curPos);
		offset = curPos - cam.ScreenToWorldPoint(
			new Vector3(Input.mousePosition.x, 
			            Input.mousePosition.y, 
			            screenPoint.z));
		changed = false;
	}

	void OnMouseUp() {
	}

	float prevx;
	void OnMouseDrag()
	{
		float curx = Input.mousePosition.x;
		if (prevx != curx) {
			changed = true;
			Vector3 cursorPoint = new Vector3(Input.mousePosition.x, 
			                              Input.mousePosition.y, 
			                              screenPoint.z);
			Vector3 cursorPosition = cam.ScreenToWorldPoint(cursorPoint) + offset;
			// Converting to the parent's space gives x in the units PB3D divides by width.
			cursorPosition = transform.parent.InverseTransformPoint(cursorPosition);
			handleDelegate.Invoke(cursorPosition.x);
		}

		prevx = curx;
	}

}
