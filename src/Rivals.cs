/*
 * Passes each command to every CarRivalController in crcs: go, reset, setting the start transform,
 * and turning their GameObjects off or on.
 */
using UnityEngine;

public class Rivals : MonoBehaviour {
	public CarRivalController[] crcs;

	internal void go() {
		foreach(CarRivalController c in crcs)
			c.go();
	}
	
	internal void reset() {
		foreach(CarRivalController c in crcs)
			c.reset();
	}
	
	/// <summary>
	/// All rivals get the same start Transform reference.
	/// </summary>
	internal void setStart(Transform start) {
		foreach(CarRivalController c in crcs)
			c.start = start;
	}
	
	internal void off() {
		foreach(CarRivalController c in crcs)
			c.gameObject.SetActive(false);
	}
	
	internal void on() {
		foreach(CarRivalController c in crcs)
			c.gameObject.SetActive(true);
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
