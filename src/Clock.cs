/*
 * Sets two clock hands to a start pose. On startAnim it turns both clockwise over three seconds,
 * the first by 90 degrees and the second by one and a half turns. Two CFrame1Z objects sway until
 * the first hand's tween completes.
 */
using UnityEngine;

public class Clock : MonoBehaviour
{
    public GameObject arrow1;
    public GameObject arrow2;
    public CFrame1Z cz1;
    public CFrame1Z cz2;

    // Use this for initialization
    void Start()
    {
        // The start angles of 300 and 90 degrees are applied only in Start. startAnim does not
        // reset them, so a second run continues from where the hands stopped.
        arrow1.transform.localEulerAngles = new Vector3(arrow1.transform.localEulerAngles.x, arrow1.transform.localEulerAngles.y, 300);
        arrow2.transform.localEulerAngles = new Vector3(arrow2.transform.localEulerAngles.x, arrow2.transform.localEulerAngles.y, 90);
    }

    public void startAnim()
    {
        const float totalTime = 3;
        LeanTween.rotateAroundLocal(arrow1, new Vector3(0, 0, 1), -90, totalTime).setOnComplete(stopAnim);
        LeanTween.rotateAroundLocal(arrow2, new Vector3(0, 0, 1), -540, totalTime);
        cz1.startAnim();
        cz2.startAnim();
    }     

    public void stopAnim()
    {
        cz1.stopAnim();
        cz2.stopAnim();
    }

}
