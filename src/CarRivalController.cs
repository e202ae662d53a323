/*
 * Places a rival car at its start transform and switches its AI on or off.
 */
using UnityEngine;

public class CarRivalController : MonoBehaviour
{
	Rigidbody rb;
	CarSimpleController csc;
	CarAISimple cai;
	WaypointProgressTracker wppt;
	internal Transform start;

	
	internal void go()
	{
		cai.on();
	}

	internal void reset()
	{
		bodyReset();
		wppt.Reset();
		cai.off();
	}
	
	internal void bodyReset()
	{
		if (rb == null)
		{
			// bodyReset can be called before Unity runs Start, so it fetches the components
			// itself.
			Start();
		}
		Vector3 p = start.position;
		p.z += 5;
		transform.position = p;
		Vector3 ea = Vector3.zero;
		// The car's yaw comes from the start transform's local z angle.
		ea.y = start.localEulerAngles.z;
		transform.eulerAngles = ea;
		rb.velocity = Vector3.zero;
		rb.angularVelocity = Vector3.zero;
	}
	
	void Start()
	{
		rb = GetComponent<Rigidbody>();
		csc = GetComponent<CarSimpleController>();
		cai = GetComponent<CarAISimple>();
		wppt = GetComponent<WaypointProgressTracker>();
	}
}
