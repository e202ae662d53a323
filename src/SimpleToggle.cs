/*
 * Turns a UI Button into an on/off toggle shown through its image alpha, full when on and half
 * when off. A click flips on. setValue sets it directly and fetches the Button itself, so it also
 * works before Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class SimpleToggle : MonoBehaviour
{
    private Button btn;
    public bool on = true;

    // Use this for initialization
    void Start()
    {
        btn = gameObject.GetComponent<Button>();
        btn.onClick.AddListener(click);
    }

    void click()
    {
        on=!on;
        btn.image.color = new Color(1,1,1,on?1:0.5f);
    }

    public void setValue(bool v)
    {
        on = v;
        if (btn == null)
            btn = gameObject.GetComponent<Button>();
        btn.image.color = new Color(1, 1, 1, on ? 1 : 0.5f);
    }
}
