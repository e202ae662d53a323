/*
 * Moves the particle system to the given x/z, keeping its height, and emits 50 particles there.
 */
using UnityEngine;

public class WaterSplash : MonoBehaviour {
	
	ParticleSystem ps;
	
	// Use this for initialization
	void Start () {
		ps = GetComponent<ParticleSystem>();
	}
	
	public void splashAt(float sx, float sz) {
		transform.position = new Vector3(sx, transform.position.y, sz);
		ps.Emit(50);
	}
}
