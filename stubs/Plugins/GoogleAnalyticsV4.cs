// Stand-in for GoogleAnalyticsV4 (third-party Unity plugin, not available here): prints each session start, stop and event.
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
    public void StartSession()
    {
        Debug.Log("analytics: start session");
    }

    public void StopSession()
    {
        Debug.Log("analytics: stop session");
    }

    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        Debug.Log("analytics: event " + eventCategory + "/" + eventAction + "/" + eventLabel + " " + value);
    }
}
