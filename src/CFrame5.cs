/*
 * Plays the closing panel. From startAnim onward, the foreground jitters while a noise overlay
 * cycles through its textures. Three seconds later, the tree rises, the fog lifts and fades, and
 * then the title, credit and thanks texts fade in one after another. Each text fade is started by
 * the previous tween's completion callback, so the texts always appear in that order, two seconds
 * each, after a one second pause. init caches the materials and start positions once, from
 * whichever of Start or startAnim runs first.
 */
using UnityEngine;

public class CFrame5 : MonoBehaviour
{
    public Transform front;
    public Transform tree;
    public GameObject fog;
    public TextMesh title;
    public TextMesh gameby;
    public TextMesh thanks;
    public MeshRenderer noize;
    public Texture[] ntexs;

    private Material fogmat;
    private Material noizeMat;

    private Vector3 tpos;
    private Vector3 fpos; 
    private Vector3 fogpos; 
    private float oy;    
    private int ctex;
    private int framesToShake;
    private bool up;
    private bool shake;

    // Use this for initialization
    void Start()
    {
        // fogmat doubles as the initialised flag, because startAnim may already have run init.
        if (fogmat == null)
            init();
    }

    private void init()
    {
        fogmat = fog.GetComponent<MeshRenderer>().sharedMaterial;       
        fpos = front.localPosition;
        fogpos = fog.transform.localPosition;
        oy = fpos.y;
        tpos = tree.localPosition;
        noizeMat = noize.sharedMaterial;
    }

    public void startAnim()
    {
        if (fogmat == null)
            init();
        // Clears delayed calls and fades left on this object from a previous run so they cannot
        // fire into the new one.
        LeanTween.cancel(gameObject);
        // The tree's and the fog's rises run on their own objects.
        LeanTween.cancel(tree.gameObject);
        LeanTween.cancel(fog);
        fogmat.SetFloat("_Value", 1);              
        fog.transform.localPosition = fogpos;      
        // The tree returns to its low y of 0.3 and the fog to its cached position before each
        // rise.
        tree.localPosition = new Vector3(tree.localPosition.x, 0.3f, tree.localPosition.z);
        shake = true;
        LeanTween.delayedCall(gameObject, 3, gogo);  
        Color c = new Color(1, 1, 1, 0);
        title.color = c;
        gameby.color = c;
        thanks.color = c;
    }

    private void gogo()
    {
        LeanTween.moveLocalY(tree.gameObject, 1.03f, 16).setEase(LeanTweenType.easeOutCirc);
        // The fog's target is read from its current y, which startAnim set to fogpos, so the fog
        // rises one unit above that start.
        LeanTween.moveLocalY(fog, fog.transform.localPosition.y+1, 3).setEase(LeanTweenType.easeInCirc);
        LeanTween.value(this.gameObject, 1, 0, 3).setEase(LeanTweenType.linear).setOnUpdate(onUpdateFogAlpha).setOnComplete(onCompleteFogAlpha);       
    }

    private void onUpdateFogAlpha(float v)
    {
        fogmat.SetFloat("_Value", v);      
    }  

    private void onCompleteFogAlpha()
    {
      // setDelay adds a one second gap between the fog clearing and the title appearing.
      LeanTween.value(this.gameObject, new Color(1,1,1,0), new Color(1,1,1,1), 2).setOnUpdate(onUpdateTitle).setOnComplete(onCompleteTitle).setDelay(1f);       
    }

    private void onUpdateTitle(Color c)
    {     
          title.color = c;
    }

    private void onCompleteTitle()
    {
        LeanTween.value(this.gameObject, new Color(1, 1, 1, 0), new Color(1, 1, 1, 1), 2).setOnUpdate(onUpdateGameby).setOnComplete(onCompleteGameby);
    }

    private void onUpdateGameby(Color c)
    {        
        gameby.color = c;
    }

    private void onCompleteGameby()
    {
        LeanTween.value(this.gameObject, new Color(1, 1, 1, 0), new Color(1, 1, 1, 1), 2).setOnUpdate(onUpdateThanks).setOnComplete(onCompleteThanks);
    }

    private void onUpdateThanks(Color c)
    {       
        thanks.color = c;
    }
     
    private void onCompleteThanks()
    {
        
    }

    void FixedUpdate()
    {
        if (shake)
        {
            framesToShake++;
            // framesToShake is reset to 3, not 0. So the first jitter comes after 8 physics steps
            // and each later one after 5, moving the front 0.01 above and then below oy.
            if (framesToShake > 7)
            {
                if (up)
                {
                    fpos.y = oy + 0.01f;
                }
                else
                {
                    fpos.y = oy - 0.01f;
                }
                up = !up;
                front.localPosition = fpos;
                framesToShake = 3;

                // ctex cycles through 0, 1 and 2, so ntexs needs at least three textures.
                noizeMat.mainTexture = ntexs[ctex];
                ctex++;
                if (ctex > 2)
                    ctex = 0;
            }
        }
    }

}
