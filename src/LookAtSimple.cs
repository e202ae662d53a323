using UnityEngine;

/// <summary>
/// Keeps its camera turned to the target while enabled.
/// </summary>
public class LookAtSimple : MonoBehaviour {

	public Transform target;

	void LateUpdate () {
		transform.LookAt(target);
	}
}
