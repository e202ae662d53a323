/*
 * Sways this object left and right around its starting local x while mode is 1, by 0.04 units
 * times the sine of off plus phase. Instances with different off values therefore move out of
 * step. phase is not reset, so a restart resumes mid-swing.
 */
using UnityEngine;

public class CFrame1Z : MonoBehaviour {
    public float off;

    private int mode;
    private Vector3 pos;
    private Vector3 origPos;
    private float phase;

    public void startAnim()
    {
        mode = 1;
    }

    public void stopAnim()
    {
        mode = 0;
    }

    public void fall()
    { 
        
    }

	// Use this for initialization
	void Start () 
    {
        // The sway is centred on the position captured here in Start.
        origPos = transform.localPosition; 
        pos = transform.localPosition;
	}
	
	void FixedUpdate () {
        if (mode == 1)
        {
            pos.x = origPos.x + 0.04f * Mathf.Sin(off + phase);
            transform.localPosition = pos;
            phase += 0.1f;
        }
	}
}
