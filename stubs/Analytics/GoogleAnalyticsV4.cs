// Stand-in for Google Analytics v4: each event or screen it would send is printed.
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        Debug.Log("GA event " + eventCategory + " / " + eventAction + " / " + eventLabel + " = " + value);
    }

    public void LogScreen(string title)
    {
        Debug.Log("GA screen " + title);
    }
}
