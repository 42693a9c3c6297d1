// Stand-in for the analytics SDK (FlurryEvents): each event is written to the log.
using UnityEngine;

public class FlurryEvents
{
    public static readonly FlurryEvents Instance = new FlurryEvents();

    public void StringEvent(string eventName)
    {
        Debug.Log("Event: " + eventName);
    }

    public void StringKeyEvent(string eventName, string value)
    {
        Debug.Log("Event: " + eventName + " " + value);
    }

    public void StringKeyValueEvent(string eventName, string key, string value)
    {
        Debug.Log("Event: " + eventName + " " + key + "=" + value);
    }
}
