/*
 * Moves a platform back and forth along one position axis, one rotation axis, or both, using
 * iTween value tweens applied through its Rigidbody. play starts a cycle after delay, and every
 * leg waits standTime before it moves. When the outbound leg completes, the return leg is
 * scheduled, and the return leg's completion calls startTween, so the cycle repeats. resetAndStop
 * cancels pending invokes and tweens and snaps the platform back to its start pose.
 */
using UnityEngine;

public class PlatformRV2 : Platform {
	private void Start() {
		resetAndStop();
	}
	public enum Axe {
		X,
		Y,
		Z,
		NONE
	}
	
	public float to=1f;
	public float toR=180;
	public float time=1;
	public bool incremental;
	public float from=0;
	public float fromR=0;
	public float delay = 0;
	
	public Axe axe = Axe.NONE;
	public Axe axeR = Axe.NONE;
	
	public bool reverse;
	public bool danger;
	
	public float standTime = 1f;
	
	private Rigidbody rb;
	
	/// <summary>
	/// Span added to both rotation endpoints on each incremental leg; it stays zero until the first
	/// return leg sets it to toR - fromR.
	/// </summary>
	private float inc=0;
	private iTween.EaseType ease = iTween.EaseType.easeInOutQuad;
	private float origFromR;
	private float origToR;
	private Vector3 origRot;


	
	private Vector3 ppos;
	private bool started = false;
	/// <summary>
	/// Caches the Rigidbody, applies reverse by swapping both endpoint pairs once, and records the
	/// rotation endpoints and starting euler angles that each reset restores.
	/// </summary>
	private void SlowInit() {
		rb = GetComponent <Rigidbody>();
		if(reverse) {
			float temp = from;
			from = to;
			to = temp;
			temp = fromR;
			fromR = toR;
			toR = temp;
		}
		if(danger) {
			ease = iTween.EaseType.easeInExpo;
		}

		
		origFromR = fromR;
		origToR = toR;

		origRot = transform.rotation.eulerAngles;
		
	}
	public override void resetAndStop() {
		
		if(rb == null) {
			SlowInit();
		}
		started = false;
		
		CancelInvoke();
		iTween.Stop(gameObject);
		if(rb == null) rb = GetComponent<Rigidbody>();
		
		ppos = transform.parent.position;
		onTweenUpdate(from);
		
		// Undoes the drift from incremental legs, so endpoints such as 360 and 540 go back to 0
		// and 180.
		fromR = origFromR;
		toR = origToR;
		inc = 0;
		onTweenUpdateR(fromR);
	}
	
	public override void play() {
		if(delay == 0) {
			startTween();
		} else {
			Invoke("startTween", delay);
		}
	}
	
	private void startTween() {
		// Both return tweens call this on completion; only the first gets through until
		// finallyTweenComplete clears the flag.
		if(started) return;
		started = true;
		
		if(gameObject.activeSelf) {
			Invoke("finallyStartTween", standTime);
		}
	}
	private void finallyStartTween() {
		
		compl = false;
		
		if(axe != Axe.NONE) {
			iTween.ValueTo(gameObject,iTween.Hash(
			  	"from", from,
			   	"to", to,
			  	"time", time,
			   	"onupdate", "onTweenUpdate",
			  	"oncomplete", "onTweenComplete",
			  	"easeType", ease
			  )
			);
		}

		if(axeR != Axe.NONE) {
			
			if(incremental) {
				fromR += inc;
				toR += inc;
			}
			
			iTween.ValueTo(gameObject,iTween.Hash(
			  	"from", fromR,
			   	"to", toR,
			  	"time", time,
			   	"onupdate", "onTweenUpdateR",
			  	"oncomplete", "onTweenComplete",
			  	"easeType", ease
			  )
			);
		}
		
	}
	
	void onTweenUpdate(float v) {
		
		if(axe != Axe.NONE) {
			// The tween value is an offset from the parent position captured at reset; with axe Y,
			// ppos.y 5 and v 0.5, the body moves to y 5.5 and its other axes are unchanged.
			Vector3 pos = rb.position;
			if(axe == Axe.X) pos.x = v + ppos.x;
			if(axe == Axe.Y) pos.y = v + ppos.y;
			if(axe == Axe.Z) pos.z = v + ppos.z;
			rb.MovePosition(pos);
		}
		
	}
	
	void onTweenUpdateR(float v) {
		
		if(axeR != Axe.NONE) {
			Quaternion rot = rb.rotation;
			Vector3 euler = origRot;
			
			if(axeR == Axe.X) euler.x = v;
			if(axeR == Axe.Y) euler.y = v;
			if(axeR == Axe.Z) euler.z = v;
			
			rot.eulerAngles = euler;
			rb.MoveRotation(rot);
		}
		
	}	
	
	private bool compl = false;
	
	void onTweenComplete() {
		
		// Both tweens report completion; this guard is cleared when the next outbound leg starts,
		// so only one return leg is scheduled.
		if(compl) return;
		compl = true;
		
		Invoke("finallyTweenComplete", standTime);
	}	
	
	private void finallyTweenComplete() {
		started = false;
		
		if(axe != Axe.NONE) {
			iTween.ValueTo(gameObject,iTween.Hash(
			  	"from", to,
			   	"to", from,
			  	"time", time,
			   	"onupdate", "onTweenUpdate",
			  	"oncomplete", "startTween",
			  	"easeType", ease
			  )
			);
		}

		if(axeR != Axe.NONE) {
			
			if(incremental) {
				// With fromR 0 and toR 180, inc becomes 180 and this leg runs 180 to 360; the next
				// outbound leg runs 360 to 540, so the platform keeps turning one way.
				if(inc == 0) inc = toR - fromR;
				fromR += inc;
				toR += inc;

				iTween.ValueTo(gameObject,iTween.Hash(
				  	"from", fromR,
				   	"to", toR,
				  	"time", time,
				   	"onupdate", "onTweenUpdateR",
				  	"oncomplete", "startTween",
				  	"easeType", ease
				  )
				);
				
			} else {
				iTween.ValueTo(gameObject,iTween.Hash(
				  	"from", toR,
				   	"to", fromR,
				  	"time", time,
				   	"onupdate", "onTweenUpdateR",
				  	"oncomplete", "startTween",
				  	"easeType", ease
				  )
				);
			}
		}
	}
}
