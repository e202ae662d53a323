using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Replays a recorded run, one point per race step.
/// </summary>
public class Ghost : MonoBehaviour {

	/// <summary>
	/// The ghost car's look, shown only while there is a track to replay.
	/// </summary>
	public GameObject model;
	/// <summary>
	/// Added to the z of every point, so that two ghosts of one run don't sit in each other.
	/// </summary>
	public float zoff = 0;
	public bool filled = false;

	List<GhostPoint> track;

	/// <summary>
	/// null or an empty list leaves the ghost without a track.
	/// </summary>
	public void setData(List<GhostPoint> data) {
		track = data;
		filled = track != null && track.Count > 0;
	}

	public void reset() {
		model.SetActive(filled);
		placeAt(0);
	}

	/// <summary>
	/// Past the end of the track the ghost stays at its last point.
	/// </summary>
	public void setStep(int step, Vector3 playerPos) {
		placeAt(step);
	}

	void placeAt(int step) {
		if (!filled) return;
		if (step >= track.Count) step = track.Count - 1;
		Vector3 p = track[step].getPosition();
		p.z += zoff;
		transform.position = p;
		transform.eulerAngles = track[step].getRotation();
	}
}
