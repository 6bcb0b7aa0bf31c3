// Stand-in for the Kplayer plug-in's player controller: "plays" a uri for its length as frames pass: a local
// file for the length its headers give, the app's bundled media and streams for 180000 ms.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class KplayerCtrl : MonoBehaviour
{
    public enum PlayerState { Uninited = 0, Playing, Buffering, Paused, Stopped, Error }

    // Length in ms per uri (default 180000); uris whose stream stalls (keeps buffering). Set by tests.
    public static Dictionary<string, long> Durations = new Dictionary<string, long>();
    public static HashSet<string> Stalling = new HashSet<string>();

    public event Action mOnEOSListener;
    public event Action<PlayerState> mOnStateChangedListener;

    PlayerState state;
    string uri;
    double time;
    long length;

    public void init() { }

    public void setUri(string u)
    {
        uri = u;
        string path = LocalPath(u);
        length = path != null && Path.IsPathRooted(path) ? com.drarivel.medialist.MediaListJson.Duration(path) : 0;
    }

    // Opens the uri in the next frame: Buffering, then Playing or Error.
    public void start()
    {
        time = 0;
        Set(PlayerState.Buffering);
    }

    public void stop()
    {
        time = 0;
        Set(PlayerState.Stopped);
    }

    public void close() { stop(); }

    public void release() { Set(PlayerState.Uninited); }

    public void setPause(bool pause)
    {
        if (pause && state == PlayerState.Playing) Set(PlayerState.Paused);
        else if (!pause && state == PlayerState.Paused) Set(PlayerState.Playing);
    }

    public void setTime(long ms) { time = ms; }

    public long getTime() { return (long)time; }

    public long getDuration()
    {
        long d;
        return Durations.TryGetValue(uri ?? "", out d) ? d : length > 0 ? length : 180000;
    }

    public PlayerState getState() { return state; }

    void Update()
    {
        if (Stalling.Contains(uri ?? "")) { if (state == PlayerState.Playing) Set(PlayerState.Buffering); }
        else if (state == PlayerState.Buffering) Set(CanOpen(uri) ? PlayerState.Playing : PlayerState.Error);
        else if (state == PlayerState.Playing && (time += Time.deltaTime * 1000.0) >= getDuration())
        {
            time = getDuration();
            Set(PlayerState.Stopped);
            if (mOnEOSListener != null) mOnEOSListener();
        }
    }

    // Bare names are the app's bundled media; a path must exist; a network uri opens.
    static bool CanOpen(string u)
    {
        if (string.IsNullOrEmpty(u)) return false;
        u = LocalPath(u);
        return u.Contains("://") || !Path.IsPathRooted(u) || File.Exists(u);
    }

    static string LocalPath(string u) { return u != null && u.StartsWith("file://") ? u.Substring(7) : u; }

    void Set(PlayerState s)
    {
        if (s == state) return;
        state = s;
        Debug.Log("Kplayer: " + s.ToString().ToLowerInvariant() + " " + uri);
        if (mOnStateChangedListener != null) mOnStateChangedListener(s);
    }
}
