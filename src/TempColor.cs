/*
 * Holds three colours set in the editor and has no behaviour of its own.
 */
using UnityEngine;

public class TempColor : MonoBehaviour
{
    public Color color1;
    public Color color2;
    public Color color3;
}
