/*
 * Moves this object 0.3 units per frame along its local axes while keypad 4/6, 8/2 and 9/7 are
 * held; if both keys of a pair are held, the one checked later wins.
 */
using UnityEngine;

public class KeysControl : MonoBehaviour {
	void Update () {
		float speed = 0.3f;
		Vector3 pos;
		pos = default(Vector3);
		if(Input.GetKey(KeyCode.Keypad9)){
			pos.z = speed;
		}
		if(Input.GetKey(KeyCode.Keypad7)){
			pos.z = -speed;
		}
		if(Input.GetKey(KeyCode.Keypad4)){
			pos.x = -speed;
		}
		if(Input.GetKey(KeyCode.Keypad6)){
			pos.x = speed;
		}
		if(Input.GetKey(KeyCode.Keypad8)){
			pos.y = speed;
		}
		if(Input.GetKey(KeyCode.Keypad2)){
			pos.y = -speed;
		}
		transform.Translate(pos);
	}
}
