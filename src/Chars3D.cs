using UnityEngine;

/// <summary>
/// 3D digits: the race time on the time places and the garage's leaves count.
/// </summary>
public class Chars3D : MonoBehaviour {

	public TextMesh digits;

	/// <summary>
	/// frames as Globals.framesToTime shows them, e.g. 3900 gives "1:05.00".
	/// </summary>
	public void setTime(float frames) {
		digits.text = Globals.framesToTime((int)frames);
	}

	public void setCount(int v) {
		digits.text = v.ToString();
	}
}
