// Stand-in for the Messenger event hub; nothing in the game listens, so a broadcast is only logged and kept in Sent.
using System.Collections.Generic;
using UnityEngine;

public static class Messenger
{
    public static List<string> Sent = new List<string>();

    public static void Broadcast(string eventType)
    {
        Sent.Add(eventType);
        Debug.Log("Messenger: " + eventType);
    }
}
