/*
 * Forwards clicks on an object named Left or Right to the parent StrSelector's prev or next.
 */
using UnityEngine;

public class SelectorArrow : MonoBehaviour {

	StrSelector sel;

	void Start () {
		sel = GetComponentInParent<StrSelector>();
		
	}


	void OnMouseDown() {
		if (sel==null) return;
		if (gameObject.name=="Left") {
			sel.prev();
		} 
		if (gameObject.name=="Right") {
			sel.next();
		}
	}
}
