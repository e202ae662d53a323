using UnityEngine;

public class ColorScheme : MonoBehaviour {

    /// <summary>
    /// Static, so it is shared by every instance and scene.
    /// </summary>
    public static Color color1 = Color.blue;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
