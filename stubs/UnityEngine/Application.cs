// Stand-in for Unity's Application: paths, level loading and quitting.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        static string persistent = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") ?? Path.GetFullPath("PersistentData");

        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(persistent); return persistent; }
            set { persistent = value; }
        }

        /// <summary>The player's data folder beside its executable; StreamingAssets (on Android assets/) lies in it.</summary>
        public static string dataPath = Environment.GetEnvironmentVariable("DATA_PATH") ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data");

        public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }

        public static string loadedLevelName { get; internal set; } = "";

        /// <summary>The phone the app is built for; its Java side is the stand-ins under Java/.</summary>
        public static RuntimePlatform platform = RuntimePlatform.Android;

        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static bool runInBackground;

        public static int targetFrameRate = -1;

        public static bool isQuitting { get; internal set; }

        public static void LoadLevel(string name) { PlayerLoop.LoadLevel(name, null); }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            var op = new AsyncOperation();
            PlayerLoop.LoadLevel(name, op);
            return op;
        }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            PlayerLoop.Send("OnApplicationQuit");
            isQuitting = true;
        }
    }
}
