/*
 * Measures frames per second once a second: it divides the frames counted since the last sample by
 * the real time that has passed. For example, 120 frames in 2.0 s gives 60. The first sample
 * counts from startup, because lastTime starts at 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class FPSCounter : MonoBehaviour {
    public int FramesPerSec { get; protected set; }
    Text debug;

    int lastFrameCount;
    float lastTime;
    // Use this for initialization
    void Start () {
        Debug.Log("Start FPS Counter");
        debug = GetComponent<Text>();
        checkFPS();
    }

    void checkFPS() {
        // Real time since startup is used, so the result does not depend on Time.timeScale.
        float curTime = Time.realtimeSinceStartup;
        float t = curTime - lastTime;
        int i = Time.frameCount - lastFrameCount;
        FramesPerSec = Mathf.RoundToInt(i / t);
        debug.text = FramesPerSec.ToString()+" fps";

        lastFrameCount = Time.frameCount;
        lastTime = Time.realtimeSinceStartup;

        // Schedules itself again one second later; the loop starts in Start.
        Invoke("checkFPS", 1f);
    }
}
