/*
 * Fills a panel with one wheel icon per cup in Globals.totalCups. Repeated calls add only the
 * missing icons, laid out in rows of 15.
 */
using System.Collections.Generic;
using UnityEngine;

public class PanelWheels : MonoBehaviour {
	public GameObject wheelPref;
	List<GameObject>wheels = new List<GameObject>();
	int nx=15;
	void Start () {
		
	}
	
	internal void updatePanel() {
		for(int i=wheels.Count;i<Globals.totalCups;i++)
			addWheel();
	}
	
	void addWheel() {
		// Index 17 gives column 2, row 1, so the icon moves 1.2 left and 0.5 down.
		int x = wheels.Count % nx;
		int y = wheels.Count / nx;
		GameObject wheel = Instantiate(wheelPref);
		wheel.transform.SetParent(transform, false);
		wheel.transform.localPosition -= new Vector3(0.6f*x,0.5f*y, 0);
		wheels.Add(wheel);
	}
}
