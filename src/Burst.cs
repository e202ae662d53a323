using UnityEngine;

public class Burst : MonoBehaviour {

	public int count = 30;

	/// <summary>
	/// Emits count particles from its particle system (on this object or a child).
	/// </summary>
	public void burst() {
		ParticleSystem ps = GetComponentInChildren<ParticleSystem>();
		if (ps != null) ps.Emit(count);
	}
}
