using UnityEngine;

/// <summary>
/// A moving part of a level: put back and stopped at each try, started when the car starts.
/// </summary>
public abstract class Platform : MonoBehaviour {
	public abstract void resetAndStop();
	public abstract void play();
}
