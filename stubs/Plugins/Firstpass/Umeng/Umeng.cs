// Stand-in for Umeng's analytics SDK (Umeng.Analytics, Umeng.GA): each call is logged and kept in Events.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Umeng
{
    public class Analytics
    {
        // "<Method> <args>" per call, in order.
        public static List<string> Events = new List<string>();
        public static string AppKey, ChannelId;

        protected static void Log(string method, params object[] args)
        {
            // Nothing is sent anywhere, whereas the SDK reports these calls to Umeng's servers; a
            // dictionary argument is written as {key=value,...} and any other through string
            // concatenation, so null shows as nothing.
            var line = method + " " + string.Join(" ", args.Select(a => a is Dictionary<string, string>
                ? "{" + string.Join(",", ((Dictionary<string, string>)a).Select(e => e.Key + "=" + e.Value)) + "}"
                : a + ""));
            Events.Add(line);
            Debug.Log("Umeng: " + line);
        }

        public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
        {
            AppKey = appKey;
            ChannelId = channelId;
            Log("StartWithAppKeyAndChannelId", appKey, channelId);
        }

        public static void UpdateOnlineConfig() { Log("UpdateOnlineConfig"); }

        public static void Event(string eventId) { Log("Event", eventId); }

        public static void Event(string eventId, string label) { Log("Event", eventId, label); }

        public static void Event(string eventId, Dictionary<string, string> attributes) { Log("Event", eventId, attributes); }

        public static void EventBegin(string eventId) { Log("EventBegin", eventId); }

        public static void EventEnd(string eventId) { Log("EventEnd", eventId); }

        public static void EventBeginWithPrimarykeyAndAttributes(string eventId, string primaryKey, Dictionary<string, string> attributes)
        {
            Log("EventBeginWithPrimarykeyAndAttributes", eventId, primaryKey, attributes);
        }

        public static void EventEndWithPrimarykey(string eventId, string primaryKey) { Log("EventEndWithPrimarykey", eventId, primaryKey); }

        public static void onResume(string appKey, string channelId) { Log("onResume", appKey, channelId); }

        public static void onPause() { Log("onPause"); }

        public static void onKillProcess() { Log("onKillProcess"); }
    }

    public class GA : Analytics
    {
        public enum PaySource { AppStore }

        public enum BonusSource { Source2 }

        public static void Pay(float cash, PaySource source, float coin) { Log("Pay", cash, source, coin); }

        public static void Buy(string item, int amount, float price) { Log("Buy", item, amount, price); }

        public static void Use(string item, int amount, float price) { Log("Use", item, amount, price); }

        public static void ProfileSignIn(string userId) { Log("ProfileSignIn", userId); }

        public static void ProfileSignIn(string userId, string provider) { Log("ProfileSignIn", userId, provider); }

        public static void SetUserLevel(int level) { Log("SetUserLevel", level); }

        public static void Bonus(float coin, BonusSource source) { Log("Bonus", coin, source); }

        public static void StartLevel(string level) { Log("StartLevel", level); }

        public static void FinishLevel(string level) { Log("FinishLevel", level); }
    }
}
