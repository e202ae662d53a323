/*
 * Each frame, places this object at the horizontal centre, 85% of the way up the main camera's
 * view and dist units in front, turned to face the camera.
 */
using UnityEngine;

public class Title : MonoBehaviour {
    public float dist = 0.4f;

	void Start () {
	
	}
	
	void Update () {
        transform.position = Camera.main.ViewportToWorldPoint(new Vector3(0.5f, 0.85f, dist));
        transform.LookAt(Camera.main.transform);
	}
}
