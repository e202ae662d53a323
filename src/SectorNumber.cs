/*
 * Shows the TextMesh only while WaterWave.cam is within dist units, setting alpha to 1 or 0 when
 * the distance crosses that limit; _enabled keeps the colour from being rewritten every step.
 */
using UnityEngine;

public class SectorNumber : MonoBehaviour {

	TextMesh tm;

	bool _enabled = true;
	public float dist = 42;
	
	void Start () {
		tm = GetComponent<TextMesh>();
	}
	
	void FixedUpdate () {
		
		if(_enabled) {
			
			if(Vector3.Distance(WaterWave.cam.transform.position, transform.position) > dist) {
				visible(false);
			}
			
		} else {

			if(Vector3.Distance(WaterWave.cam.transform.position, transform.position) <= dist) {
				visible(true);
			}
		}
	}
	
	void visible(bool v) {
		_enabled = v;
		
		Color col = tm.color;
		col.a = v ? 1 : 0;
		tm.color = col;
	}
	
}
