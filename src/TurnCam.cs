/*
 * Feeds yaw and pitch offsets into SimpleAutoCam from mouse drag and the gamepad look stick, moves
 * a pivot with keypad keys in free-camera mode, and runs an intro fly-around. reset clears the
 * offsets on both cameras and cancels any fly-around, optionally starting a new one. FixedUpdate
 * ignores all input while the fly-around runs. md records whether the left button was down on the
 * previous step, so a drag is measured from where it began.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TurnCam : MonoBehaviour {
	
	public float flyAngleX = 150;
	public float flyAngleY = -35;
	
	public AutoFPCam autofpcam;
	public GameObject cam;
	public Transform pivot;
	SimpleAutoCam autocam;
	
	void Start () {
		autocam = gameObject.GetComponent<SimpleAutoCam>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	bool md = false;
	float pmx;
	float pmy;
	
	bool flyingAround;
	const float degPerPixel = 0.2f;

	

	System.Collections.IEnumerator fly() {
		
		flyingAround = true;
		
		int nsteps = 100;
		
		// Each test draws a fresh random value, so the four yaw choices come out at about 25%,
		// 37.5%, 28% and 9%.
		if(UnityEngine.Random.value < 0.25) {
			flyAngleX = -150;
		} else if(UnityEngine.Random.value < 0.5) {
			flyAngleX = -35;
		} else if (UnityEngine.Random.value < 0.75) {
			flyAngleX = 35;
		} else {
			flyAngleX = 150;
		}

		// The whole offset is applied at once and then unwound in 100 equal steps, each at least
		// 15 ms apart. A yaw of 150 returns by 1.5 per step, bringing the camera back to the
		// target heading, and pitch stays unclamped during the swing.
		float stepX = flyAngleX/nsteps;
		float stepY = flyAngleY/nsteps;
		
		autocam.addOffsets(flyAngleX, flyAngleY, false);
		yield return new WaitForSeconds(0.01f);
		
		for(int i=0; i<nsteps; i++) {
			autocam.addOffsets(-stepX, -stepY, false);
			yield return new WaitForSeconds(0.015f);
		}
		
		flyingAround = false;	
	}
	
	public void reset(bool first = false) {
		autocam.resetOffsets();
		autofpcam.resetOffsets();
		
		StopAllCoroutines();
		flyingAround = false;
		if(first) {
			StartCoroutine(fly());
		}
	}
	
	void FixedUpdate () {
		
		if(flyingAround) return;
		

		if(Globals.freeCams && cam.activeSelf) {

			// Keypad keys move the pivot 0.08 units per physics step along its local axes.
			float vel = 0.08f;
		
			Vector3 dv = new Vector3();
			
			if(Input.GetKey(KeyCode.Keypad9)) dv.z = vel;
			if(Input.GetKey(KeyCode.Keypad7)) dv.z = -1*vel;
			
			if(Input.GetKey(KeyCode.Keypad4)) dv.x = -1*vel;
			if(Input.GetKey(KeyCode.Keypad6)) dv.x = vel;	
			
			if(Input.GetKey(KeyCode.Keypad8)) dv.y = vel;
			if(Input.GetKey(KeyCode.Keypad2)) dv.y = -1*vel;			
			
			pivot.Translate(dv);
		}

		if(!md) {
			
			if(Inputs.gamepadEnabled) {
				
				float h = GPInput.GetAxis(GameAxes.LookH);
				float v = GPInput.GetAxis(GameAxes.LookV);
				
				// A 0.1 dead zone zeroes small stick drift; full deflection requests 110 degrees
				// of yaw or -45 degrees of pitch.
				if(Mathf.Abs(h) < 0.1) h=0;
				
				if(Mathf.Abs(v) < 0.1) v=0;
				
				
				autocam.setOffsets(-45*v, 110*h);
				
			} else {
				autocam.setOffsets(0,0);
			}
		}


		if(Input.GetMouseButton(0) && Time.timeScale != 0f) {
			if(!md) {
				pmx = Input.mousePosition.x;
				pmy = Input.mousePosition.y;
			}
			// Each pixel of drag adds 0.2 degrees, so a 100-pixel horizontal drag turns the camera
			// 20 degrees; dragging is skipped while time is paused.
			autocam.addOffsets(degPerPixel*(Input.mousePosition.x - pmx), -degPerPixel*(Input.mousePosition.y - pmy), true, false);
			pmx = Input.mousePosition.x;
			pmy = Input.mousePosition.y;
		}
		
		md = Input.GetMouseButton(0);
	}
}
