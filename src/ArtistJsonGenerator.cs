/*
 * Builds JSON-RPC request tables for the artist features by passing a fixed RPC method name and a
 * params table to JsonGenerator.GenJsonRPC. Every params table carries the current auto user's
 * serialized metadata under user_meta. The follow and waiting calls also add the given artist
 * name. Nothing is sent here; each method only returns the built table.
 */
using UnityEngine;
using System.Collections;

public class ArtistJsonGenerator : Manager<ArtistJsonGenerator> 
{
    /// <summary>
    /// Requires UserDao.GetAutoUser() to return a user, because GenJson is called on it directly.
    /// The user_meta snapshot is taken when this method runs.
    /// </summary>
    public Hashtable GenGalaxyInfo()
    {
        return Manager<JsonGenerator>.Instance.GenJsonRPC(
            "fetchGalaxyInfo",
            new Hashtable
            {
                {"user_meta", Manager<UserDao>.Instance.GetAutoUser().GenJson()}
            },
            null, null);
    }

    /// <summary>
    /// artist_name is stored exactly as given; a null name still adds the key, with a null value.
    /// </summary>
    public Hashtable GenFollowArtist(string artistName)
    {
        return Manager<JsonGenerator>.Instance.GenJsonRPC(
            "followArtist",
            new Hashtable
            {
                {"user_meta", Manager<UserDao>.Instance.GetAutoUser().GenJson()},
                {"artist_name",artistName}
            },
            null, null);
    }

    public Hashtable GenArtistOpenPercentage()
    {
        return Manager<JsonGenerator>.Instance.GenJsonRPC(
            "fetchArtistOpenPercentage",
            new Hashtable
            {
                {"user_meta", Manager<UserDao>.Instance.GetAutoUser().GenJson()}
            },
            null, null);
    }

    public Hashtable GenArtistMood()
    {
        return Manager<JsonGenerator>.Instance.GenJsonRPC(
            "fetchArtistMood",
            new Hashtable
            {
                {"user_meta", Manager<UserDao>.Instance.GetAutoUser().GenJson()}
            },
            null, null);
    }

    /// <summary>
    /// Same params shape as GenFollowArtist; only the RPC method name differs.
    /// </summary>
    public Hashtable GenWaitingArtist(string artistName)
    {
        return Manager<JsonGenerator>.Instance.GenJsonRPC(
            "waitingArtist",
            new Hashtable
            {
                {"user_meta", Manager<UserDao>.Instance.GetAutoUser().GenJson()},
                {"artist_name",artistName}
            },
            null, null);
    }
}
