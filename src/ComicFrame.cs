/*
 * Describes one comic panel: how long it stays up (time, which ComicContent reads) and an optional
 * slide of its front transform along X or Y over slideTime. startAnim jumps front to from and
 * tweens it to to. It does nothing when front is null or dir is Z.
 */
using UnityEngine;

public class ComicFrame : MonoBehaviour
{
    public enum Axe { X, Y, Z }
    public Transform front;
    public ComicFrame.Axe dir;
    public float from;
    public float to;
    public float slideTime = 5;
    public float time = 6; 

    // Use this for initialization
    void Start()
    {

    }

    public void startAnim()
    {
        if (front == null) return;
        if (dir == Axe.X)
        {
            front.localPosition = new Vector3(from, front.localPosition.y, front.localPosition.z);
            LeanTween.moveLocalX(front.gameObject, to, slideTime);
        }
        if (dir == Axe.Y)
        {
            front.localPosition = new Vector3(front.localPosition.x, from, front.localPosition.z);
            LeanTween.moveLocalY(front.gameObject, to, slideTime);
        }
    }

    public void hide()
    {         
        gameObject.SetActive(false);
    }

}
