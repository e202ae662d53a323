/*
 * Drives a whole comic. startComic switches to the comic camera and the GUI comic mode, hides
 * every frame, and shows frames one at a time, each for its ComicFrame.time, with a white overlay
 * fading over the transitions. nextFrame chains itself through LeanTween delayed calls on this
 * object, so cancelling this object's tweens stops the chain. The last frame, or skipComic, fades
 * to white. endComic then restores the GUI camera and either starts the level when type is 0 or
 * exits to the menu.
 */
using UnityEngine;

public class ComicContent : MonoBehaviour {  
    public Camera cam;
    public GameObject back;
    public GameObject front;
    public GameObject darkFrame;
    public ComicFrame[] frames;
    public ClockDayNight clock;
    public GameObject skipBtn;  
    public ComicAudio ca;

    public int type = 0; //0 - intro, 1 - ending
    private Material frontMat;
    private int currentFrame = 0; 
    private bool skipping;  
    private float maxWhite = 1;   

    void Awake()
    {
    }

    public void startComic()
    {     
        ca.mute(false);
        // The skip button is offered only on the intro.
        if (type == 0) skipBtn.SetActive(true);
        if (!gameObject.activeSelf) gameObject.SetActive(true);
        Globals.game.gui.comicModeOn();
        resize();     
        // frontMat must be set before nextFrame, because its whiteout writes the overlay colour
        // immediately.
        frontMat = front.GetComponent<MeshRenderer>().sharedMaterial;        
        Globals.game.scene.camSwitcher.setCamera(Cams.Comic);
        gameObject.SetActive(true);       
        for (int i = 0; i < frames.Length; i++)
        {
            frames[i].gameObject.SetActive(false);
        }
        // A value of -1 makes nextFrame run the opening fade and advance to frame 0.
        currentFrame = -1;
        nextFrame();
        if (clock != null)
            clock.gameObject.SetActive(false);

        if (type == 0)
            Globals.game.music.playAmbient(1);      
        else
            Globals.game.music.playMenuMusic();     

    }    

    public void skipComic()
    {
        // skipping blocks a second press from starting another whitein; endComic clears it.
        if (skipping) return;
        skipping = true; 
        // Cancels the pending nextFrame and flash calls so they cannot run during the fade to
        // white.
        LeanTween.cancel(gameObject);
        frames[currentFrame].gameObject.SetActive(false);
        whitein();
    } 

    private void nextFrame()
    {
        if (currentFrame == -1)
        {
            //initial white in... 
            whiteout();        
        }
        if (currentFrame >= 0)
        {
            frames[currentFrame].gameObject.SetActive(false);
        }     
        currentFrame++;
        frames[currentFrame].gameObject.SetActive(true);   
        frames[currentFrame].startAnim(); 
        
        //start anims for some frames
        if (currentFrame == 0)
        {         
            // Frame 0 starts CFrame5 only if it has one. Frames 1 to 3 are expected to carry
            // CFrame1, CFrame2 and CFrame3.
            var cf = frames[currentFrame].gameObject.GetComponent<CFrame5>();
            if (cf != null)
                cf.startAnim();
        }
        if (currentFrame == 1)
        {
            var cf = frames[currentFrame].gameObject.GetComponent<CFrame1>();
            cf.startAnim();
        }
        if (currentFrame == 2)
        {
            var cf = frames[currentFrame].gameObject.GetComponent<CFrame2>();
            cf.startAnim();
        }
        if (currentFrame == 3)
        {
            var cf = frames[currentFrame].gameObject.GetComponent<CFrame3>();
            cf.startAnim();
        }
        
        // Every frame except the last schedules the next one after its time. The last frame starts
        // whitein 0.5 s early, which matches whitein's 0.5 s tween, so endComic runs when the
        // frame's time ends.
        if (currentFrame < frames.Length - 1)
        {
            LeanTween.delayedCall(gameObject, frames[currentFrame].time, nextFrame);
            if (currentFrame == 1)
            {
                // With the default time of 6, the flash starts at 2 s and is fully white at 2.5 s.
                // It holds for 3.5 s until 6 s, when nextFrame swaps the frame underneath, and it
                // clears by 6.5 s.
                LeanTween.delayedCall(gameObject, frames[currentFrame].time - 4, whiteinout);
            }
        }        
        else
            LeanTween.delayedCall(gameObject, frames[currentFrame].time - 0.5f, whitein);               
    }     

    private void endComic()
    {
        // CancelInvoke stops only this component's Invoke calls; its LeanTween calls are not
        // affected.
        CancelInvoke();
        frames[currentFrame].gameObject.SetActive(false);
        Globals.game.scene.camSwitcher.setCamera(Cams.Gui);        
        front.SetActive(false);

        if (type == 0)
        {
            Globals.game.music.playAmbient(0); 
            Globals.game.startLevel();
        }
        else
        {
            Globals.game.exitToMenu();
        }

        skipBtn.SetActive(false);
        gameObject.SetActive(false);
        Globals.game.gui.comicModeOff();
        skipping = false;
        ca.mute(true);
        // Restores the system default cursor.
        Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
    }

    private void whiteout()
    {
        front.SetActive(true);
        // Full white is applied at once so the first frame stays hidden through the 0.3 s delay.
        onUpdateWhite(new Color(1, 1, 1, maxWhite));
        LeanTween.value(this.gameObject, onUpdateWhite, new Color(1, 1, 1, maxWhite), new Color(1, 1, 1, 0), 2).setDelay(0.3f).setOnComplete(onCompleteWhite);
    }
    private void whitein()
    {
        // Cancels pending frame and flash calls so that only endComic follows.
        LeanTween.cancel(gameObject);
        front.SetActive(true);
        onUpdateWhite(new Color(1, 1, 1, 0)); 
        LeanTween.value(this.gameObject, onUpdateWhite, new Color(1, 1, 1, 0), new Color(1, 1, 1, maxWhite), 0.5f).setOnComplete(endComic);
    }

    private void whiteinout()
    {
        if (clock != null)
            clock.startAnim();
        front.SetActive(true); 
        onUpdateWhite(new Color(1, 1, 1, 0));        
        LeanTween.value(this.gameObject, onUpdateWhite, new Color(1, 1, 1, 0), new Color(1, 1, 1, maxWhite), 0.5f).setOnComplete(onCompleteWhiteIn);
    }

    private void onCompleteWhiteIn(){
        if (clock != null)
            clock.gameObject.SetActive(true);
        LeanTween.delayedCall(gameObject, 3.5f, afterInvoke);
    }

    private void afterInvoke()
    {
        if (clock != null)
            clock.gameObject.SetActive(false);
        LeanTween.value(this.gameObject, onUpdateWhite, new Color(1, 1, 1, maxWhite), new Color(1, 1, 1, 0), 0.5f).setOnComplete(onCompleteWhite);
    }   

    private void onUpdateWhite(Color v)
    {
        frontMat.SetColor("_Color", v);
    }

    private void onCompleteWhite()
    {
        front.SetActive(false);
    }

    public void resize()
    {
        // s is the ratio of the camera's aspect to 16:9, and h always works out to 9. At 4:3, s is
        // 0.75, w is 12 and h is 9.
        float s = cam.aspect / 1.777778f;
        transform.localScale = new Vector3(s, s, 1);
        float w = 16 * s;
        float h = w/cam.aspect;
        front.transform.localScale = new Vector3(w, h, 1);
        back.transform.localScale = front.transform.localScale;
        if (darkFrame != null)
            darkFrame.transform.localScale = front.transform.localScale;
    }

}
