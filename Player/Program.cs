// The start: builds the boot scene and runs frames at 30 per second until the app quits
// (or for the seconds given as the first argument).
using System.Threading;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        float seconds = args.Length > 0 ? float.Parse(args[0], System.Globalization.CultureInfo.InvariantCulture) : float.MaxValue;
        Debug.Log("persistentDataPath: " + Application.persistentDataPath);
        Boot.BuildScene();
        while (!Application.isQuitting && Time.time < seconds)
        {
            PlayerLoop.Frame(1f / 30f);
            Thread.Sleep(33);
        }
    }
}
