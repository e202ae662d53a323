/*
 * Stores track points and, for each step index, moves a particle system to that point and emits
 * one particle there.
 */
using System.Collections.Generic;
using UnityEngine;

public class RaceLine : MonoBehaviour {

	public GameObject pointMesh;

	List<TrackPoint> data = new List<TrackPoint>();

	int n;

	public void setData(List<TrackPoint> newData) {
		if(newData == null) {
			data = new List<TrackPoint>();
		} else {
			data = newData;
		}
		n = data.Count;
		reset();
	}

	public ParticleSystem trackParticles;

	public void setStep(int i) {
		// Indices at or past the stored count are ignored, including every index after
		// setData(null).
		if(n <= i) return;
		trackParticles.transform.position = data[i].getVector();
		trackParticles.Emit(1);
	}
	
	public void reset() {
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
