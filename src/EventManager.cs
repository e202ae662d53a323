using UnityEngine;

public class EventManager : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
	}
}
