// Stand-in for Google Analytics: a script whose calls print what they were given.
using UnityEngine;

public class GoogleAnalyticsManager : MonoBehaviour
{
    public void LogScreen(string title) => Debug.Log("[analytics] screen " + title);

    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value) =>
        Debug.Log($"[analytics] event {eventCategory} {eventAction} {eventLabel} {value}");
}
