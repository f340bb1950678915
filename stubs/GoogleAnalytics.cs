// Stand-in for the Google Analytics plug-in: each hit is printed instead of sent.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
    public void StartSession()
    {
        Debug.Log("[analytics] session started");
    }

    public void LogEvent(EventHitBuilder builder)
    {
        Debug.Log("[analytics] event " + builder);
    }

    public void LogScreen(AppViewHitBuilder builder)
    {
        Debug.Log("[analytics] screen " + builder);
    }
}

public class EventHitBuilder
{
    string category, action, label;
    long value;

    public EventHitBuilder SetEventCategory(string eventCategory) { category = eventCategory; return this; }
    public EventHitBuilder SetEventAction(string eventAction) { action = eventAction; return this; }
    public EventHitBuilder SetEventLabel(string eventLabel) { label = eventLabel; return this; }
    public EventHitBuilder SetEventValue(long eventValue) { value = eventValue; return this; }

    public override string ToString()
    {
        return category + " / " + action + (label != null ? " / " + label + " = " + value : "");
    }
}

public class AppViewHitBuilder
{
    string screenName;

    public AppViewHitBuilder SetScreenName(string name) { screenName = name; return this; }

    public override string ToString()
    {
        return screenName;
    }
}
