/*
 * Wraps the artist endpoints. Every public method asks ArtistJsonGenerator for a request table and
 * posts it to ServerURL.ArtistURL through HttpPoster.Post. It also names the function that turns
 * the reply's result table into the value sa receives. FollowArtist and WaitingArtist reduce the
 * reply to a bool with CheckSuccess, while the three Fetch methods hand it to a type's PaserJson.
 * Network and server errors reach fa as strings.
 */
using System.Collections;
using System;
using UnityEngine;

public class ArtistHttpComp : Manager<ArtistHttpComp>
{
    /// <summary>
    /// Receives the "result" sub-table, not the whole reply. A missing or non-bool "success" makes
    /// the unboxing cast throw instead of returning false.
    /// </summary>
    private bool CheckSuccess(Hashtable result)
    {
        return (bool)result["success"] == true;
    }

    public void FollowArtist(string artistName, Action<bool> sa, Action<string> fa)
    {
        Manager<HttpPoster>.Instance.Post<bool>(
            Manager<ArtistJsonGenerator>.Instance.GenFollowArtist(artistName),
            ServerURL.ArtistURL,
            sa,
            fa,
            CheckSuccess
        );
    }

    public void WaitingArtist(string artistName, Action<bool> sa, Action<string> fa)
    {
        Manager<HttpPoster>.Instance.Post<bool>(
            Manager<ArtistJsonGenerator>.Instance.GenWaitingArtist(artistName),
            ServerURL.ArtistURL,
            sa,
            fa,
            CheckSuccess
        );
    }

    public void FetchArtistOpenPercentage(Action<AritistWaitingInfo> sa, Action<String> fa)
    {
        Manager<HttpPoster>.Instance.Post<AritistWaitingInfo>(
            Manager<ArtistJsonGenerator>.Instance.GenArtistOpenPercentage(),
            ServerURL.ArtistURL,
            sa,
            fa,
            AritistWaitingInfo.PaserJson
        );
    }

    public void FetchGalaxyInfo(Action<GalaxyInfo> sa, Action<String> fa)
    {
        Manager<HttpPoster>.Instance.Post<GalaxyInfo>(
            Manager<ArtistJsonGenerator>.Instance.GenGalaxyInfo(),
            ServerURL.ArtistURL,
            sa,
            fa,
            GalaxyInfo.PaserJson
        );
    }

    public void FetchArtistMood(Action<ArtistMood> sa, Action<String> fa)
    {
        Manager<HttpPoster>.Instance.Post<ArtistMood>(
            Manager<ArtistJsonGenerator>.Instance.GenArtistMood(),
            ServerURL.ArtistURL,
            sa,
            fa,
            ArtistMood.PaserJson
        );
    }

}
