/*
 * Shows a smoothed frame time and frame rate. Update keeps a moving average of frame time, and
 * once a second checkFPS formats it; a 0.02 s average shows as "20.0 ms (50 fps)".
 */
using UnityEngine;

using UnityEngine.UI;

public class FPSDisplay : MonoBehaviour
{
    private UnityEngine.UI.Text debug;
    float deltaTime = 0.0f;

    // Use this for initialization
    void Start()
    {
        Debug.Log("Start FPS Display");
        debug = this.GetComponent<Text>();
        checkFPS();
    }

    // Update is called once per frame
    void Update()
    {
        // Moves the average 10% of the way toward the latest frame time, which smooths out single
        // spikes.
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
    }

    void checkFPS() {
        float msec = deltaTime * 1000.0f;
        // On the first call from Start, deltaTime is still 0, so the float division gives
        // infinity.
        float fps = 1.0f / deltaTime;
        string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
        debug.text = text;

        Invoke("checkFPS", 1f);
    }
}
