/*
 * Animates a panel in which a thought cloud pops in after one second. Two seconds after the cloud
 * settles, the first head cross-fades into the second. Both head materials are fetched in
 * startAnim and faded through a shader float _Value, set to 1-v and v, so the two values always
 * sum to 1 during the swap.
 */
using UnityEngine;

public class CFrame3 : MonoBehaviour
{
    public ComicAudio ca;
    public GameObject head1;
    public GameObject head2;
    public GameObject mindCloud;

    private Material head1Mat;
    private Material head2Mat;

    // Use this for initialization
    void Start()
    {

    }

    public void startAnim()
    {
        // sharedMaterial is the material asset used by every renderer that shares it. These fades
        // therefore affect all of those renderers and persist, which is why startAnim sets both
        // values again.
        head1Mat = head1.GetComponent<MeshRenderer>().sharedMaterial;
        head2Mat = head2.GetComponent<MeshRenderer>().sharedMaterial;

        head1.SetActive(true);
        head2.SetActive(false);
        head1Mat.SetFloat("_Value", 1);
        head2Mat.SetFloat("_Value", 0);
        mindCloud.SetActive(false);
        Invoke("showMindCloud", 1);
    }

    private void showMindCloud()
    {
        mindCloud.SetActive(true);
        // The start scale is applied before the tween so the cloud does not show for a frame at
        // its last scale.
        onUpdateTweenMC(new Vector3(0.5f, 0.5f, 1));
        LeanTween.value(this.gameObject, onUpdateTweenMC, new Vector3(0.5f, 0.5f, 1), new Vector3(1, 1, 1), 0.7f).setEase(LeanTweenType.easeOutElastic).setOnComplete(onCompleteTweenMC);
        ca.playClip(ca.plops);
    }

    private void onUpdateTweenMC(Vector3 v)
    {
        mindCloud.transform.localScale = v;
    }

    private void onCompleteTweenMC()
    {
        Invoke("swapHeads", 2);
    }

    private void swapHeads()
    {
        mindCloud.SetActive(false);
        head2.SetActive(true);
        // head2 is shown before the fade starts; its _Value of 0, set in startAnim, keeps it
        // invisible at first.
        LeanTween.value(this.gameObject, onUpdateTweenSwap, 0, 1, 0.75f).setOnComplete(onCompleteTweenSwap);
    }

    private void onUpdateTweenSwap(float v)
    {
        head1Mat.SetFloat("_Value", 1-v);
        head2Mat.SetFloat("_Value", v);
    }

    private void onCompleteTweenSwap()
    {
        // head1 is hidden only after the fade has finished, leaving head2 as the only head
        // visible.
        head1.SetActive(false);
    }
}
