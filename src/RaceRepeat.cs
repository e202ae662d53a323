/*
 * Declares a private list of RepeatSnapshot values behind an add method.
 */
using System.Collections.Generic;
using UnityEngine;

public class RaceRepeat : MonoBehaviour {


	List<RepeatSnapshot> data = new List<RepeatSnapshot>();
	
	public void addSnapShot(RepeatSnapshot rs) {
		
	}
}
