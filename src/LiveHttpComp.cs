/*
 * Issues live-video requests against ServerURL.LiveURL. Each method pairs a LiveJsonGenerator
 * builder with an HttpPoster.Post call and a parser for the typed result. Banner and list requests
 * need only the current user, the channel request carries a password, and the title, quit and
 * heartbeat requests carry a video id.
 */
using UnityEngine;
using System.Collections.Generic;

public class LiveHttpComp : Manager<LiveHttpComp>
{
    public void GetVodBanner(System.Action<VideoInfo> sa, System.Action<string> fa)
    {
        Manager<HttpPoster>.Instance.Post<VideoInfo>(
                Manager<LiveJsonGenerator>.Instance.GenGetVodBanner(),
                ServerURL.LiveURL,
                sa,
                fa,
                VideoInfo.ParseJson);
    }

    public void GetLiveList(System.Action<List<VideoInfo>> sa, System.Action<string> fa)
    {
        Manager<HttpPoster>.Instance.Post<List<VideoInfo>>(
                Manager<LiveJsonGenerator>.Instance.GenGetLiveList(),
                ServerURL.LiveURL,
                sa,
                fa,
                VideoInfo.ParseLives);
    }

    public void ReqLiveChannel(string passwd, System.Action<LiveChannel> sa, System.Action<string> fa)
    {
        Manager<HttpPoster>.Instance.Post<LiveChannel>(
                Manager<LiveJsonGenerator>.Instance.GenReqLiveChannel(passwd),
                ServerURL.LiveURL,
                (LiveChannel channel) =>
                {
                    // The success callback is wrapped, so UmengStat.GetLiveChannel runs only when
                    // a channel was parsed, and it runs before the caller's sa receives that
                    // channel.
                    Manager<UmengStat>.Instance.GetLiveChannel(); sa(channel);
                },
                fa,
                LiveChannel.ParseJson);
        // Unlike the wrapped call above, this one runs on every request, whatever its outcome.
        Manager<UmengStat>.Instance.StartLiveBtnClick();
    }

    public void SetLiveTitle(string vid, string vtitle, System.Action<bool> sa, System.Action<string> fa)
    {
        Manager<HttpPoster>.Instance.Post<bool>(
                Manager<LiveJsonGenerator>.Instance.GenSetLiveTitle(vid, vtitle),
                ServerURL.LiveURL,
                sa,
                fa,
                HttpPoster.CheckSuccess);
    }

    public void QuitLive(string vid, System.Action<bool> sa, System.Action<string> fa)
    {
        Manager<HttpPoster>.Instance.Post<bool>(
                Manager<LiveJsonGenerator>.Instance.GenQuitLive(vid),
                ServerURL.LiveURL,
                sa,
                fa,
                HttpPoster.CheckSuccess);
    }

    /// <summary>
    /// Sends the title again with every heartbeat; the reply is reduced to a success flag.
    /// </summary>
    public void SendLiveHeartBeat(string vid,string vtitle, System.Action<bool> sa, System.Action<string> fa)
    {
        Manager<HttpPoster>.Instance.Post<bool>(
                Manager<LiveJsonGenerator>.Instance.GenSendLiveHeartBeat(vid, vtitle),
                ServerURL.LiveURL,
                sa,
                fa,
                HttpPoster.CheckSuccess);
    }
}
