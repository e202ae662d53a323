/*
 * Rig that eases toward a target's position every physics step and turns to the target's forward
 * heading. A nonzero offset snaps the rig to that heading and then rotates it by the offset; with
 * no offset, it lerps toward the heading only while the target spins slower than 3 rad/s.
 */
using UnityEngine;

public class SimpleAutoCam : MonoBehaviour {

	public Transform target;
	private Rigidbody targetRB;
	private Vector3 offset = new Vector3(0, 0);
	private Vector3 refvel;

	public float moveSpeed = 10f;
	public float turnSpeed = 10f;

	// Use this for initialization
	void Start () {
		targetRB = target.GetComponent<Rigidbody>();
	}
	
	void FixedUpdate () {
		FollowTarget(Time.deltaTime);
	}
	
	
	public void stop() {
		moveSpeed = 0;
		turnSpeed = 0;
	}

	public void resume() {
		moveSpeed = 10;
		turnSpeed = 10;
	}
	
	public void addOffsets(float yaw, float pitch, bool constr=true, bool reset = true) {
		
		offset.x += pitch;
		offset.y += yaw;
		
		if(constr) {
			// Pitch is clamped to -35..45 degrees only when constr is true; yaw is never clamped.
			if(offset.x > 45) offset.x = 45;
			if(offset.x < -35) offset.x = -35;
		} 
	}

	public void setOffsets(float ox, float oy) {
		// Eases the offset toward the requested values over about 0.1 s, so calling this every
		// step follows the input smoothly.
		offset = Vector3.SmoothDamp(offset, new Vector3(ox,oy,0), ref refvel, 0.1f);
	}
	
	public void resetOffsets() {
		offset.x = 0;
		offset.y = 0;
		if(target != null) transform.position = target.position;
	}	
	
	protected void FollowTarget(float deltaTime) {
		
		if (!(deltaTime > 0 && target != null)) {
			return;
		}

		// Move the rig towards target position.
		transform.position = Vector3.Lerp (transform.position, target.position, deltaTime*moveSpeed);
	
		if(offset.sqrMagnitude > 0f) {
			transform.rotation = Quaternion.LookRotation (target.forward, Vector3.up);
			transform.Rotate(offset);
		} else {
			if(targetRB.angularVelocity.magnitude < 3) {
				transform.rotation = Quaternion.Lerp (transform.rotation, Quaternion.LookRotation (target.forward, Vector3.up), turnSpeed * deltaTime);
			}
		}
	}
}
