using UnityEngine;

public class WheelConfig : MonoBehaviour {
	[HideInInspector]
	public float forwardStiff = 2.0f;
	[HideInInspector]
	public float sidewaysStiff = 2.0f;

	/// <summary>
	/// Applies the same stiffness to every child WheelCollider. The other friction curve values
	/// stay as they are.
	/// </summary>
	public void updateConfig() {
		foreach(WheelCollider wc in gameObject.GetComponentsInChildren<WheelCollider>()) {
			// need to do this, because it structure fricitonCurve and assigning only stiffness doesn't work
			WheelFrictionCurve ff = wc.forwardFriction;
			WheelFrictionCurve ss = wc.sidewaysFriction;
			ff.stiffness = forwardStiff;
			ss.stiffness = sidewaysStiff;
			wc.forwardFriction = ff;
			wc.sidewaysFriction = ss;
		}
	}
}
