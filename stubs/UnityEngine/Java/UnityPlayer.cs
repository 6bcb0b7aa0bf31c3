// Stand-in for the Java class com.unity3d.player.UnityPlayer: the activity and UnitySendMessage.
using UnityEngine;

namespace com.unity3d.player
{
    public class UnityPlayer
    {
        public static object currentActivity = new object();

        /// <summary>GameObject.Find(obj).SendMessage(method, arg) on the main thread, at the start of the next frame.</summary>
        public static void UnitySendMessage(string obj, string method, string arg)
        {
            PlayerLoop.Post(() =>
            {
                var go = GameObject.Find(obj);
                if (go) go.SendMessage(method, arg);
                else Debug.LogError("UnitySendMessage: no GameObject " + obj);
            });
        }
    }
}
