/*
 * Plays a short comic panel in which the hero falls from a branch. startAnim resets the hero and
 * the shadow and starts the CFrame1Butt and both CFrame1Z objects. It then begins a chain of
 * callbacks: the branch cracks, the hero tilts, there is a pause, the hero drops, and the landing
 * sounds play. Each step is scheduled by Invoke or by a LeanTween completion on the step before
 * it, so the order is fixed once startAnim runs.
 */
using UnityEngine;

public class CFrame1 : MonoBehaviour
{
    public ComicAudio ca;
    public Transform hero;
    public MeshRenderer shadow;
    public CFrame1Butt cfButt;
    public CFrame1Z cz1;
    public CFrame1Z cz2;

    public void startAnim()
    {
        // A _Value of 1 is the shadow's starting state. breakBranch tweens it to 0.3 and
        // branchFall tweens it from 0.3 to 0, so each run has to restore it here.
        shadow.sharedMaterial.SetFloat("_Value", 1);
        Invoke("breakBranch", 4);
        cfButt.startAnim();
        cz1.startAnim();
        cz2.startAnim();
        // The z rotation and the height are reset because breakBranch leaves z at -9 and
        // branchFall moves the hero to y -9.2. Without this reset, a second run would start from
        // the fallen pose.
        hero.localEulerAngles = new Vector3(hero.localEulerAngles.x, hero.localEulerAngles.y, 0);
        hero.localPosition = new Vector3(hero.localPosition.x, -1.19f, hero.localPosition.z);
    }

    private void breakBranch()
    {
        ca.playClip(ca.branchCrack);
        LeanTween.rotateZ(hero.gameObject, -9, 0.18f).setOnComplete(onCompleteTweenHero).setEase(LeanTweenType.easeOutBounce);
        LeanTween.value(this.gameObject, 1, 0.3f, 0.18f).setOnUpdate(onUpdateTweenShad);
    }

    private void onUpdateTweenShad(float v)
    {
        shadow.sharedMaterial.SetFloat("_Value", v);
    }

    private void onCompleteTweenHero()
    {
        Invoke("branchFall", 1);
    }

    private void branchFall()
    {
        ca.playClip(ca.woosh);
        LeanTween.moveLocalY(hero.gameObject, -9.2f, 0.23f).setOnComplete(onCompleteBranch);
        LeanTween.value(this.gameObject, 0.3f, 0, 0.18f).setOnUpdate(onUpdateTweenShad);
    }

    private void onCompleteBranch()
    {
        // The swaying stops only once the hero has landed.
        cz1.stopAnim();
        cz2.stopAnim();
        ca.playClip(ca.fallInBush);
        LeanTween.delayedCall(1, splash);
    } 

    private void splash()
    {
        ca.playClip(ca.splash);
    }

}
