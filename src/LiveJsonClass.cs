/*
 * Models video info and live channel data exchanged with the server. VideoInfo and LiveChannel
 * each serialise themselves to flat tables, while their parsers expect the fields nested under a
 * wrapper key.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class VideoInfo : IJsonClass
{
    public string VideoId;
    public string Thumbnail;
    public string Url;
    public string Title;
    public string UserId;

    public VideoInfo()
    {
    }

    public Hashtable GenJson()
    {
        Hashtable result = new Hashtable() { 
            { "video_id", VideoId }, 
            { "thumbnail", Thumbnail },
            { "url", Url },
            { "title", Title }, 
            { "user_id", UserId } };
        return result;
    }

    /// <summary>
    /// Shared by ParseJson and ParseLives so both read the same five keys. Absent keys leave fields
    /// null.
    /// </summary>
    private static VideoInfo getVi(Hashtable vij)
    {
        VideoInfo vi = new VideoInfo();
        vi.VideoId = vij["video_id"] as string;
        vi.Thumbnail = vij["thumbnail"] as string;
        vi.Title = vij["title"] as string;
        vi.Url = vij["url"] as string;
        vi.UserId = vij["user_id"] as string;
        return vi;
    }

    public static VideoInfo ParseJson(Hashtable result)
    {
        // Reads from result["video_info"], so a table produced by GenJson, which has no such
        // wrapper, cannot be parsed back directly.
        Hashtable ht = result["video_info"] as Hashtable;
        return getVi(ht);
    }

    public static List<VideoInfo> ParseLives(Hashtable result)
    {
        List<VideoInfo> ret = new List<VideoInfo>();
        // Each element of "lives" is a wrapper holding a "video_info" table. A missing "lives"
        // array makes the foreach throw.
        ArrayList ars = result["lives"] as ArrayList;
        foreach (object ar in ars)
        {
            Hashtable h = (ar as Hashtable)["video_info"] as Hashtable;
            VideoInfo vi = getVi(h);
            ret.Add(vi);
        }
        return ret;
    }
}

public class LiveChannel : IJsonClass
{
    public string Url;
    public string VideoId;
    public string VIPPasswd;
  
    public LiveChannel()
    {
    }

    public Hashtable GenJson()
    {
        Hashtable result = new Hashtable();
        result.Add("url", Url);
        result.Add("video_id", VideoId);
        // VIPPasswd travels under the key "password".
        result.Add("password", VIPPasswd);
        return result;
    }

    public static LiveChannel ParseJson(Hashtable result)
    {
        LiveChannel lc = new LiveChannel();
        Hashtable ht = result["live_channel"] as Hashtable;
        lc.Url = ht["url"] as string;
        lc.VideoId = ht["video_id"] as string;
        lc.VIPPasswd = ht["password"] as string;
        return lc;
    }
}
