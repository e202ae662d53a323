/*
 * Builds a randomized low-poly grid mesh, n by n cells, with random heights and with x/z jitter on
 * every vertex except the border ones. Each cell becomes two flat-shaded triangles with unshared
 * vertices. Keypad 4 regenerates the mesh and Keypad 5 saves a screenshot.
 */
using UnityEngine;


public class Quady { // derp, i know
	
	public Vector3[] vertices;
	public Vector3[] normals;

	public int[] indexes = {0,1,2,3,4,5};
	
	/// <summary>
	/// Expands corners (i,j), (i+1,j), (i,j+1), (i+1,j+1) into six vertices, giving each triangle
	/// its own face normal, and shifts indices 0..5 by off to point at their slots in the combined
	/// mesh.
	/// </summary>
	public Quady(Vector3[] verts, int off) {

		Vector3 normal1 = Vector3.Cross(verts[0]-verts[1], verts[2]-verts[0]);
		Vector3 normal2 = Vector3.Cross(verts[1]-verts[3], verts[2]-verts[3]);
		
		int[] corder = {0,2,1, 2,3,1};
		
		normals = new Vector3[6];
		vertices = new Vector3[6];
		
		for(int i=0; i<6; i++) {

			vertices[i] = verts[corder[i]];
			if(i < 3) {
				normals[i] = normal1;
			} else {
				normals[i] = normal2;
			}

			indexes[i] += off;
		}
	}
}

public class TestTris : MonoBehaviour {

	public float height=1f;
	public RenderTexture rt;
	public Camera cam;
	public float chaos;
	
	private const int n=10; // number of bars
	
	MeshFilter mf;
	Mesh mesh;
	
	void Start () {
	
		// A width of height/width makes the viewport square in pixels; for example, 1080/1920
		// gives 0.5625 of the screen width, which is 1080 pixels.
		cam.rect = new Rect(0,0,   (float)Screen.height/(float)Screen.width,1);
		
		mf = GetComponent<MeshFilter>();
		
		mesh = new Mesh();
		mf.mesh = mesh;
		
		randomizeVertices();
		updateTriangles();

	}
	float w=1;
	Vector3[,] allVerts = new Vector3[n+1, n+1];
	
	void Update() {

		if(Input.GetKeyDown(KeyCode.Keypad4)) {
			randomizeVertices();
			updateTriangles();
		}
		
		if(Input.GetKeyDown(KeyCode.Keypad5)) {
			Application.CaptureScreenshot("Assets/Scene/textures/poly_myn.png");
		}
	}
	
	void randomizeVertices() {

		for(int i=0; i<n+1; i++) {
			for(int j=0; j<n+1; j++) {
				
				// Jitter lies within ±chaos/2; for chaos 0.4, each offset falls between -0.2 and
				// 0.2.
				float tx = (0.5f * chaos) - (chaos*Random.value);
				float tz = (0.5f * chaos) - (chaos*Random.value);
				
				// Do not noise edges
				if(i==0 || i==n || j==0 || j==n) {
					tx=0;
					tz=0;
				}
				
				allVerts[i, j] = new Vector3(w*i + tx, height*Random.value, w* j + tz);
			}
		}
	}
	
	void updateTriangles() {
		
		int N = 6*n*n;
		
		int i,j;
		int cellStart;
		
		Vector3[] verts = new Vector3[N];
		Vector3[] normals = new Vector3[N];
		
		int[] indexes = new int[N];
		
		for(i=0; i<n; i++) {
			for(j=0; j<n; j++) {
				
				// Each cell owns six consecutive slots; with n 10, cell i 2, j 3 starts at
				// (3*10+2)*6 = 192, and N = 600 covers all 100 cells.
				cellStart = (j*(n)+i)*6;
				
				Vector3[] v = {allVerts[i,j], allVerts[i+1,j], allVerts[i,j+1], allVerts[i+1,j+1]};
				Quady q = new Quady(v, cellStart);
				q.vertices.CopyTo(verts, cellStart);
				q.normals.CopyTo(normals, cellStart);
				q.indexes.CopyTo(indexes, cellStart);
			}
		}
		
		mesh.vertices = verts;
		mesh.normals = normals;
		mesh.triangles = indexes;
		
	}
}
