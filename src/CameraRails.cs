/*
 * Keeps this object at an offset from a target each frame, and the keypad nudges that offset by
 * 0.1 per frame on each axis. Type 0 follows the target on all axes; any other type follows only
 * its z.
 */
using UnityEngine;

public class CameraRails : MonoBehaviour {
	public Transform postarget;
	public int type = 0; // 0 - follow, 1 - unbind x,y

	public Vector3 offset = new Vector3(10, 10, 10);

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if(postarget!= null) {
			float speed = 0.1f;
			Vector3 keyoffset = new Vector3();

			if(Input.GetKey(KeyCode.Keypad9))
				keyoffset.z = speed;
			if(Input.GetKey(KeyCode.Keypad7))
				keyoffset.z = -speed;
			if(Input.GetKey(KeyCode.Keypad4))
				keyoffset.x = -speed;
			if(Input.GetKey(KeyCode.Keypad6))
				keyoffset.x = speed;
			if(Input.GetKey(KeyCode.Keypad8))
				keyoffset.y = speed;
			if(Input.GetKey(KeyCode.Keypad2))
				keyoffset.y = -speed;
			// The offset is a field, so nudges add up and stay after the key is released.
			offset +=keyoffset;
				
			if(type == 0)
				transform.position = postarget.position + offset;
			else {
				// With x and y zeroed, target (5,2,30) and offset (10,10,10) give position
				// (10,10,40).
				Vector3 tmp = postarget.position;
				tmp.y = 0;
				tmp.x = 0;
				transform.position = tmp + offset;
			}
		}
	}
}
