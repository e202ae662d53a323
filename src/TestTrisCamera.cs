using UnityEngine;

public class TestTrisCamera : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		// Makes the camera render a depth texture that shaders can sample.
		GetComponent<Camera>().depthTextureMode = DepthTextureMode.Depth;
		Debug.Log("SET DEP");
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void FixedUpdate () {
	}
}
