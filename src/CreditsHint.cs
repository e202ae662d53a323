/*
 * Toggles a hidden content panel. While the panel is shown, this element moves up by top units;
 * when it is hidden, it goes back to y 0. navigateTo opens a URL.
 */
using UnityEngine;

public class CreditsHint : MonoBehaviour {
    public GameObject content;
    bool shown;
    public int top = 28;

	void Start () {
        // The content starts hidden so that it matches shown being false.
        content.gameObject.SetActive(false);
	}

    public void toggle() {
        if (shown) {
            content.gameObject.SetActive(false);            
            transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0);
            shown = false;
        } else {
            content.gameObject.SetActive(true);
            transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, top);
            shown = true;
        }
    }

    public void navigateTo(string url) {
        Application.OpenURL(url);
    }
}
