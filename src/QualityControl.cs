/*
 * Sets the Unity quality level by index and can switch shadow receiving on every renderer in the
 * bodies array.
 */
using UnityEngine;

public class QualityControl : MonoBehaviour {
	public GameObject complexWater;
	public GameObject simpleWater;
	public GameObject fastWater;

	public MeshRenderer[] bodies;

	public void setQuality(int v){
		QualitySettings.SetQualityLevel(v);
	}

	private void bodyShads(bool v)
	{
		foreach(MeshRenderer r in bodies){
			r.receiveShadows = v;
		}
	}
}
