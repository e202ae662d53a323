using UnityEngine;

/// <summary>
/// While on, drives its car toward the waypoint tracker's target.
/// </summary>
public class CarAISimple : MonoBehaviour
{
	CarSimpleController car;
	WaypointProgressTracker tracker;
	bool driving = false;

	public void on()
	{
		init();
		driving = true;
	}

	/// <summary>
	/// Lets go of the gas and holds the car with the handbrake.
	/// </summary>
	public void off()
	{
		init();
		driving = false;
		car.Move(0, 0, 0, 1, false);
	}

	void init()
	{
		if (car != null) return;
		car = GetComponent<CarSimpleController>();
		tracker = GetComponent<WaypointProgressTracker>();
	}

	void FixedUpdate()
	{
		if (!driving || tracker.target == null) return;
		Vector3 local = transform.InverseTransformPoint(tracker.target.position);
		// The target's side share of its direction: 0 straight ahead, full lock square to the side
		// or anywhere behind.
		float steer = local.normalized.x;
		if (local.z < 0) steer = local.x < 0 ? -1 : 1;
		car.Move(steer, 1, 0, 0, false);
	}
}
