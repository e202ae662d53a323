using UnityEngine;


public class WaterSurface : MonoBehaviour {
	
	public float scale=0.01f;
	
	public float h=1;
	
	// Use this for initialization
	
	void Start () {
		
		MeshFilter mf = GetComponent<MeshFilter>();
		
		Vector3[] verts = mf.mesh.vertices;
		
		for(int i=0; i<verts.Length; i++) {
			// Flattens local z on the MeshFilter's own mesh instance, leaving the shared asset
			// untouched.
			verts[i].z = 0;
		}
		
		mf.mesh.vertices = verts;
	
	}
	
	
	// Update is called once per frame
	void FixedUpdate () {
	
	}
}
