/*
 * Keeps one registry of named UnityEvents that lasts across scene loads. Callers subscribe,
 * unsubscribe and fire events by string name through static methods. These reach the dictionary
 * through a singleton instance that is found lazily.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class EventManager : MonoBehaviour
{

    private Dictionary <string, UnityEvent> eventDictionary;

    private static EventManager eventManager;

    public EventManager(){
        
    }
    /// <summary>
    /// Searches the scene on first use and caches the result; Init runs only then, so the
    /// dictionary exists before a static method reads it. If no component is found, an error is
    /// logged and null is returned.
    /// </summary>
    public static EventManager instance
    {
        get
        {
            if (!eventManager)
            {
                eventManager = FindObjectOfType(typeof(EventManager)) as EventManager;

                if (!eventManager)
                {
                    Debug.LogError("There needs to be one active EventManger script on a GameObject in your scene.");
                }
                else
                {
                    eventManager.Init();
                }
            }

            return eventManager;
        }
    }

    void Init ()
    {
        // The null check keeps a repeated Init from discarding listeners that are already
        // registered.
        if (eventDictionary == null)
        {
            DontDestroyOnLoad(gameObject);
            eventDictionary = new Dictionary<string, UnityEvent>();
        }
    }

    public static void StartListening (string eventName, UnityAction listener)
    {
     
        UnityEvent thisEvent = null;

        // The first listener for a name creates its event, and later ones join that same event, so
        // one trigger reaches all of them.
        if (instance.eventDictionary.TryGetValue(eventName, out thisEvent))
        {
            thisEvent.AddListener(listener);
        } else
        {
            thisEvent = new UnityEvent();
            thisEvent.AddListener(listener);
            instance.eventDictionary.Add(eventName, thisEvent);
        }
    }

    public static void StopListening (string eventName, UnityAction listener)
    {
        // Returns before touching instance when the singleton was never resolved, so removing a
        // listener never starts the scene search.
        if (eventManager == null)
        {
            return;
        }
        UnityEvent thisEvent = null;

        if (instance.eventDictionary.TryGetValue (eventName, out thisEvent))
        {
            thisEvent.RemoveListener(listener);
        }
    }

    public static void TriggerEvent (string eventName)
    {
        UnityEvent thisEvent = null;

        // A name that has no listeners is ignored without any message.
        if (instance.eventDictionary.TryGetValue(eventName, out thisEvent))
        {
            thisEvent.Invoke();
        }
    }
}
