/*
 * Scrolls the texture opposite to the main camera's x/z by 0.04 per world unit. It also advances a
 * _Phase shader value by waveSpeed each physics step, wrapping to 0 past about 2π.
 */
using UnityEngine;

public class WaterTexSurface : MonoBehaviour {

	Material mat;

	float phase;
	
	// Use this for initialization
	void Start () {
		MeshRenderer mr = GetComponent<MeshRenderer>();
		mat = mr.material;
	}

	public float waveSpeed=0.03f;

	Vector2 texOffset = new Vector2();

	float offsetPerUnit = 4/100f;

	// Update is called once per frame
	void FixedUpdate () {
		
		if(Camera.main == null) return;
		
		texOffset.x = -offsetPerUnit * Camera.main.transform.position.x;
		texOffset.y = -offsetPerUnit * Camera.main.transform.position.z;
		mat.SetTextureOffset("_MainTex", texOffset);
		phase += waveSpeed;
		if(phase > 2*3.14f) phase = 0;
		mat.SetFloat("_Phase", phase);
	}
}
