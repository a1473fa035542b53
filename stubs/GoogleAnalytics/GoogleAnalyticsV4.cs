// Stand-in for the Google Analytics plug-in: each call logs a line, nothing is sent.
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
    public void StartSession() { Debug.Log("Analytics session started"); }

    public void StopSession() { Debug.Log("Analytics session stopped"); }

    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value) { Debug.Log("Analytics event " + eventCategory + "/" + eventAction + "/" + eventLabel + " " + value); }
}
