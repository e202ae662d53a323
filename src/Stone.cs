/*
 * Captures a Rigidbody's local pose on first init; reset restores it and zeroes velocity, and init
 * lets callers capture the pose before Start runs.
 */
using UnityEngine;

public class Stone : MonoBehaviour {
	
	Vector3 pos;
	Quaternion rot;
	Rigidbody rb;
	
	// Use this for initialization
	void Start () {
		slowinit();
	}
	
	void slowinit() {
		if(rb == null) {
			rb = GetComponent<Rigidbody>();
			pos = transform.localPosition;
			rot = transform.localRotation;
		}
	}
	
	internal void init() {
		slowinit();
	}

	
	
	internal void reset() {
		transform.localPosition = pos;
		transform.localRotation = rot;
		rb.velocity = Vector3.zero;
	}
}
