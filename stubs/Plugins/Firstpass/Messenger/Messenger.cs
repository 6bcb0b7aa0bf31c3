// Stand-in for the Messenger event hub; nothing in the game listens, so a broadcast is only logged.
using UnityEngine;

public static class Messenger
{
    public static void Broadcast(string eventType) { Debug.Log("Messenger: " + eventType); }
}
