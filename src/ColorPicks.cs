/*
 * Holds a color array set in the Inspector and adds no behaviour.
 */
using UnityEngine;

public class ColorPicks : MonoBehaviour {
	public Color[]colors;
}
