/*
 * Spins a Rigidbody at a constant rate once play is called, adding speed degrees to one euler
 * component every physics step; resetAndStop halts it and restores the rotation captured on the
 * first reset.
 */
using UnityEngine;

public class PlatformRotor : Platform {
	public enum Axe {
		X,
		Y,
		Z
	}
	
	public Axe axe = Axe.X;
	public float speed = 1f;

	private Rigidbody rb;
	private Vector3 rot;
	
	private void Start() {
		resetAndStop();
	}
	private Vector3 orot;

	
	private float angle = 0;
	
	private bool started;
	private void SlowInit() {
		rb = GetComponent<Rigidbody>();
		orot = rb.rotation.eulerAngles;
	}
	public override void resetAndStop() {
		if(rb == null) {
			SlowInit();
		}
		started = false;
		rot = orot;
		rb.MoveRotation(Quaternion.Euler(rot));
	}
	
	public override void play() {
		started = true;
	}
	
	void FixedUpdate() {
		
		if(started) {
			if(axe == Axe.X) rot.x += speed;
			if(axe == Axe.Y) rot.y += speed;
			if(axe == Axe.Z) rot.z += speed;
			rb.MoveRotation(Quaternion.Euler(rot));
		}
	}
}
