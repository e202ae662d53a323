/*
 * Gives a UI button a hand cursor on hover and a click sound. The sound comes from the AudioSource
 * on the object named _Gui.
 */
using UnityEngine;
using UnityEngine.UI;

public class SimpleButton : MonoBehaviour {
    public Texture2D handCursor;
    AudioSource asc;
    Button btn;
    Vector2 hotPoint = new Vector2(6f, 0f);
	void Start () {
        // Requires an active object named _Gui that has an AudioSource.
        asc = GameObject.Find("_Gui").GetComponent<AudioSource>();
        btn = GetComponent<Button>();
	}

    public void mouseEnter() {
        // A button that is not interactable leaves the cursor unchanged on both enter and exit.
        if (btn.interactable) {
            Cursor.SetCursor(handCursor, hotPoint, CursorMode.Auto);
        }
    }

    public void mouseExit() {
        if (btn.interactable) {
            Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
        }
    }

    public void onClick() {
        if (asc != null) {
            asc.PlayOneShot(asc.clip);
        }
    }
}
