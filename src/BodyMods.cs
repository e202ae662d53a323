using UnityEngine;

/// <summary>
/// The car's looks. The body material takes the paint as _Color, the decal colour as _Color2 and
/// the decal as _MainTex, as the garage swatches show them.
/// </summary>
public class BodyMods : MonoBehaviour {

	public MeshRenderer body;
	public Texture[] decals = new Texture[0];
	/// <summary>
	/// One shown at a time; mod 0 is the plain car.
	/// </summary>
	public GameObject[] mods = new GameObject[0];

	public void setColor(Color color, Color decalColor) {
		body.material.SetColor("_Color", color);
		body.material.SetColor("_Color2", decalColor);
	}

	/// <summary>
	/// An index without a texture clears the decal.
	/// </summary>
	public void setDecal(int ind) {
		Texture tex = null;
		if (ind >= 0 && ind < decals.Length) tex = decals[ind];
		body.material.SetTexture("_MainTex", tex);
	}

	public void setMod(int ind) {
		for (int i = 0; i < mods.Length; i++) {
			mods[i].SetActive(i == ind);
		}
	}
}
