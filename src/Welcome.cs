/*
 * Animates an object crossing the panel back and forth. cabGO ping-pongs over the panel width plus
 * the body width, each leg taking 30 s, while cabBody jitters one unit up and down every 0.05 s.
 * whF and whB rotate 2 degrees per rendered frame until stopAnim. At the end of each crossing leg,
 * onCabTween mirrors the body's x scale.
 */
using UnityEngine;

public class Welcome : MonoBehaviour {
    public GameObject cabGO;
    public GameObject cabBody;
    public Transform whF;
    public Transform whB;
    private RectTransform rt;
    private RectTransform cabRT;

    private Vector3 cabScale;
    private bool off;

	// Use this for initialization
	void Start () {
        rt = GetComponent<RectTransform>();
        cabRT = cabBody.GetComponent<RectTransform>();
        cabScale = cabRT.localScale;
        reset();
	}

    public void reset()
    {
        // Starts at minus half the body's width so the crossing distance includes the body.
        cabGO.transform.position = new Vector3(-0.5f * cabRT.rect.width, 0, 0); 
        iTween.MoveBy(cabGO, iTween.Hash("x", rt.rect.width + cabRT.rect.width, "easeType", "linear", "loopType", "pingPong", "onCompleteTarget", gameObject, "onComplete", "onCabTween", "time", 30));
        iTween.MoveBy(cabBody, iTween.Hash("y", 1, "easeType", "linear", "loopType", "pingPong", "time", 0.05));
    }

    public void stopAnim()
    {
        off = true;
        iTween.Stop(cabGO);
        iTween.Stop(cabBody);
    }

    public void onCabTween()
    {
        // Flipping the cached scale rather than reading it back keeps the sign alternating on each
        // leg.
        cabScale.x = -cabScale.x;
        cabRT.localScale = cabScale;
    }

    // Update is called once per frame
    void Update () 
    {
        if (off)
            return;
        whB.Rotate(new Vector3(0,0,-2));
        whF.Rotate(new Vector3(0,0,-2));
	}

}
