/*
 * Moves this object in from the top right to a local point, rests it for a second, and then sends
 * it off to the left. While it moves, it flaps its two wing transforms by setting their y scale
 * from a cosine on each physics step. mode selects the flap: 1 gives a fast full flap during
 * flights, 2 gives a slow half-height flap while resting, and 0 before startAnim leaves the wings
 * still.
 */
using UnityEngine;

public class CFrame1Butt : MonoBehaviour {
    public Transform lwing;
    public Transform rwing;

    private int mode; //0-nothing, 1-flying
    private Vector3 ws;
    private float phase;

	// Use this for initialization
	void Start () {
        // ws keeps the left wing's original x and z scale, and only its y is overwritten. Both
        // wings share this one vector.
        ws = lwing.localScale;
	}

    public void startAnim()
    {
        transform.localPosition = new Vector3(4.2f, 5.2f, transform.localPosition.z);
        LeanTween.delayedCall(1, flyMyButt);
    }

    private void flyMyButt()
    {
        mode = 1;
        // iTween calls onComplete by name, so the string must match the method. flyAway sets no
        // callback, so mode stays 1 after the final flight.
        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(0.5f, 1.56f, transform.localPosition.z) , "islocal",true, "time", 2, "oncomplete","onComplete", "easeType", iTween.EaseType.easeOutSine));
    }

    private void onComplete()
    {
        mode = 2;
        Invoke("flyAway", 1);
    }

    private void flyAway()
    {
        mode = 1;
        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(-2, 5.2f, transform.localPosition.z), "islocal", true, "time", 2, "easeType", iTween.EaseType.easeOutSine));
    }

    void FixedUpdate () {
        if (mode == 1)
        {
            // ws.y swings between -1 and 1, so the wings mirror through zero. At 0.5 rad per step,
            // one flap takes about 12.6 steps; at the resting 0.1 rad, it takes about 63.
            ws.y = Mathf.Cos(phase);
            lwing.localScale = ws;
            rwing.localScale = ws;
            phase += 0.5f;
        }
        if (mode == 2)
        {
            ws.y = 0.5f*Mathf.Cos(phase);
            lwing.localScale = ws;
            rwing.localScale = ws;
            phase += 0.1f;
        }
    }
}
