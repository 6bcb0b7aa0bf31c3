// Stand-in for the Messenger event hub: a broadcast calls the listeners added for its event; each is logged and kept in Sent.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Messenger
{
    public static List<string> Sent = new List<string>();

    static readonly Dictionary<string, Action> listeners = new Dictionary<string, Action>();

    public static void AddListener(string eventType, Action handler)
    {
        Action added;
        listeners.TryGetValue(eventType, out added);
        listeners[eventType] = added + handler;
    }

    public static void Broadcast(string eventType)
    {
        Sent.Add(eventType);
        Debug.Log("Messenger: " + eventType);
        Action handler;
        if (listeners.TryGetValue(eventType, out handler)) handler();
    }
}
