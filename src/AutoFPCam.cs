using UnityEngine;

/// <summary>
/// The first-person camera: looks around by the pad's look stick, on top of its rest rotation on
/// the seat.
/// </summary>
public class AutoFPCam : MonoBehaviour {

	/// <summary>
	/// Raised by Globals when a new gold wheel is won: the camera then turns to watchTarget until
	/// the next resetOffsets.
	/// </summary>
	static public bool watchThis = false;

	public Transform watchTarget;

	Quaternion rest;
	bool restKept = false;
	// x pitch, y yaw, in degrees
	Vector3 offset = new Vector3();

	void keepRest() {
		if (restKept) return;
		rest = transform.localRotation;
		restKept = true;
	}

	void LateUpdate () {
		keepRest();
		if (watchThis) {
			Quaternion look = Quaternion.LookRotation(watchTarget.position - transform.position, Vector3.up);
			transform.rotation = Quaternion.Lerp(transform.rotation, look, 3 * Time.deltaTime);
			return;
		}
		if (Inputs.gamepadEnabled) {
			float h = GPInput.GetAxis(GameAxes.LookH);
			float v = GPInput.GetAxis(GameAxes.LookV);
			// Dead zone and full deflection as TurnCam has them: 45 degrees of pitch, 110 of yaw.
			if (Mathf.Abs(h) < 0.1) h = 0;
			if (Mathf.Abs(v) < 0.1) v = 0;
			offset = new Vector3(-45 * v, 110 * h, 0);
		}
		transform.localRotation = rest * Quaternion.Euler(offset.x, offset.y, 0);
	}

	public void resetOffsets() {
		keepRest();
		offset = new Vector3();
		watchThis = false;
		transform.localRotation = rest;
	}
}
