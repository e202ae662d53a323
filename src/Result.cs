/*
 * Serializable result of one race: its time and two flags.
 */
using System;
using UnityEngine;

[Serializable]
public class Result {
    public float time;
    public bool pit;
    public bool collected;

    public Result() { }
}
