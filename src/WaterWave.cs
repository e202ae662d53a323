/*
 * Gives each wave a random uniform scale from 0.7 to 2.0 and turns it each step against the view
 * direction of cam.
 */
using UnityEngine;

public class WaterWave : MonoBehaviour {
	
	public static Transform cam;
	void Start () {
		
		float s = 0.7f + 1.3f*Random.value;
		
		transform.localScale = new Vector3(s,s,s);
	}
	
	void FixedUpdate () {
		transform.LookAt(transform.position + cam.rotation * Vector3.back, 
						 Vector3.up);
	}
	
	void Update() {
	}
}
