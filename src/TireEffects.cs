/*
 * Starts or stops a child particle trail, checking the public playing flag on each physics step.
 */
using UnityEngine;

public class TireEffects : MonoBehaviour
{
	private ParticleSystem trailPs;
	public bool playing;
	private bool pplaying;

	void Start()
	{
		trailPs = GetComponentInChildren<ParticleSystem>(); // needed for smoke trail
	}


	void FixedUpdate()
	{
		if (playing) {
			if (!pplaying)
				trailPs.Play();
		} else {
			if(pplaying)
				trailPs.Stop();
		}
		// Keeping last step's flag means Play and Stop run only when the flag changes.
		pplaying = playing;
	}
}
