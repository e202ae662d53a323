/*
 * Moves a sun and a moon, kept on opposite sides of a circle of radius r centred 1.46 below the
 * origin, using one eased four-second tween from 0 to 1. Two CFrame1Z objects sway until the tween
 * ends.
 */
using UnityEngine;

public class ClockDayNight : MonoBehaviour
{
    public Transform sun;
    public Transform moon;
    public CFrame1Z cz1;
    public CFrame1Z cz2;

    private float r = 1.8f;

    public void startAnim()
    {
        LeanTween.value(this.gameObject, 0, 1, 4).setOnUpdate(onTweenUpdate).setOnComplete(stopAnim).setEase(LeanTweenType.easeOutCirc);   
        cz1.startAnim();
        cz2.startAnim();
    }

    public void onTweenUpdate(float v)
    {
        // The angle runs from 1 to -4.5 radians, about 0.87 of a turn clockwise. At v 0, the sun
        // sits at angle 1.
        v = 1 - v*5.5f;     
        sun.localPosition = new Vector3(r * Mathf.Cos(v), r * Mathf.Sin(v) - 1.46f, sun.localPosition.z);
        // Adding PI keeps the moon opposite the sun; the moon reuses the sun's z.
        moon.localPosition = new Vector3(r * Mathf.Cos(v+Mathf.PI), r * Mathf.Sin(v+Mathf.PI) - 1.46f, sun.localPosition.z);  
    }    

    public void stopAnim()
    {
        cz1.stopAnim();
        cz2.stopAnim(); 
    }
}
