/*
 * A global registry maps event names to UnityEvents, so code can subscribe to and fire events by
 * string without holding references to each other. All static methods go through the single
 * instance, which is created lazily. An event entry is created when its first listener is added.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;

public class LANRIDOREventManager
{
    /// <summary>
    /// Keys are event names, compared case-sensitively by the default string comparer.
    /// </summary>
    private readonly Dictionary<string, UnityEvent> eventDictionary;

    public static LANRIDOREventManager instance;

    private LANRIDOREventManager()
    {
        eventDictionary = new Dictionary<string, UnityEvent>();
    }

    public static LANRIDOREventManager Instance
    {
        get
        {
            if (instance == null)
                instance = new LANRIDOREventManager();

            return instance;
        }
    }

    public static void AddEventListener(string eventName, UnityAction listener)
    {
        UnityEvent thisEvent = null;

        if (Instance.eventDictionary.TryGetValue(eventName, out thisEvent))
        {
            thisEvent.AddListener(listener);
        }
        else
        {
            thisEvent = new UnityEvent();
            thisEvent.AddListener(listener);
            Instance.eventDictionary.Add(eventName, thisEvent);
        }
    }

    /// <summary>
    /// An unknown name is ignored, and an entry stays in the dictionary even after its last
    /// listener is removed.
    /// </summary>
    public static void RemoveEventListener(string eventName, UnityAction listener)
    {
        UnityEvent thisEvent = null;
        if (Instance.eventDictionary.TryGetValue(eventName, out thisEvent))
        {
            thisEvent.RemoveListener(listener);
        }
    }

    /// <summary>
    /// Firing a name that nobody has subscribed to does nothing.
    /// </summary>
    public static void TriggerEvent(string eventName)
    {
        UnityEvent thisEvent = null;

        if (Instance.eventDictionary.TryGetValue(eventName, out thisEvent))
        {
            thisEvent.Invoke();
        }
    }
}
