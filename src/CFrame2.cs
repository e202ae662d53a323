/*
 * Runs a timed blink sequence: two seconds after startAnim, the eyes appear, blink once, and then
 * the warning object flashes twice. Each step is scheduled by Invoke from the step before it. The
 * blinks and wblinks counters are reset in startAnim and decide when each loop stops.
 */
using UnityEngine;

public class CFrame2 : MonoBehaviour {
    public ComicAudio ca;
    public GameObject eyes;
    public GameObject warn;

    private int blinks;
    private int wblinks; 

    public void startAnim()
    {
        Globals.game.music.playAmbient(0);
        blinks = 0;
        wblinks = 0;
        Invoke("wakeUp", 2);
        eyes.SetActive(false); 
        warn.SetActive(false);
    }

    private void wakeUp()
    {
        eyes.SetActive(true);   
        Invoke("blink", 0.2f);
    }

    private void blink()
    {
        blinks++;
        eyes.SetActive(false);
        Invoke("blinkEnd", 0.15f);
    }

    private void blinkEnd()
    {
        eyes.SetActive(true);
        // blinks is already 1 after the first blink, so only one blink happens before the warning
        // starts.
        if (blinks < 1)
        {
            Invoke("blink", 0.2f);
        }
        else
        {
            Invoke("wblink", 0.2f); 
        }
    }

    //warning blink...
    private void wblink()
    {
        wblinks++;
        warn.SetActive(true);
        Invoke("wblinkEnd", 0.4f);
    }

    private void wblinkEnd()
    {
        warn.SetActive(false);
        // With a limit of 2, the warning shows twice, each time for 0.4 s, with a 0.3 s gap
        // between.
        if (wblinks < 2)
        {
            Invoke("wblink", 0.3f);
        }
    }

    private void warnRem()
    {
        warn.SetActive(false);
    }
}
