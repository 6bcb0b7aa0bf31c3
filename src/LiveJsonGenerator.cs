/*
 * Builds the JSON-RPC request tables used by LiveHttpComp. Every params table starts with the
 * current auto user's metadata from UserDao, taken when the builder runs. Video calls add
 * video_id, and calls that carry a title also add video_title. Requires a non-null auto user,
 * since GenJson is called on it directly.
 */
using UnityEngine;
using System.Collections;

public class LiveJsonGenerator : Manager<LiveJsonGenerator>
{
    public Hashtable GenGetVodBanner()
    {
        return Manager<JsonGenerator>.Instance.GenOnlyUserMetaParamsJson("getVodBanner");
    }

    public Hashtable GenGetLiveList()
    {
        return Manager<JsonGenerator>.Instance.GenOnlyUserMetaParamsJson("getLiveList");
    }

    /// <summary>
    /// The password goes into params exactly as given, under the key password.
    /// </summary>
    public Hashtable GenReqLiveChannel(string password)
    {
        return Manager<JsonGenerator>.Instance.GenJsonRPC(
                            "reqLiveChannel",
                            new Hashtable(){
                                {"user_meta",Manager<UserDao>.Instance.GetAutoUser().GenJson()},
                                {"password",password}},
                            null, null
                            );
    }

    /// <summary>
    /// Produces the same params as GenSendLiveHeartBeat; only the RPC method name differs.
    /// </summary>
    public Hashtable GenSetLiveTitle(string vid, string vtitle)
    {
        return Manager<JsonGenerator>.Instance.GenJsonRPC(
                            "setLiveTitle",
                            new Hashtable(){
                                {"user_meta",Manager<UserDao>.Instance.GetAutoUser().GenJson()},
                                {"video_id",vid},
                                {"video_title",vtitle}},
                            null, null
                            );
    }

    /// <summary>
    /// Shared shape for calls that need only user_meta and video_id; GenQuitLive is its only caller
    /// here.
    /// </summary>
    public Hashtable GenUserMetaVedioId(string method, string vid)
    {
        return Manager<JsonGenerator>.Instance.GenJsonRPC(
                    method,
                    new Hashtable()
                    {
                        {"user_meta",Manager<UserDao>.Instance.GetAutoUser().GenJson()},
                        {"video_id",vid}
                    },
                    null, null
                );
    }

    public Hashtable GenQuitLive(string vid)
    {
        return GenUserMetaVedioId("quitLive", vid);
    }

    public Hashtable GenSendLiveHeartBeat(string vid,string vtitle)
    {
        return Manager<JsonGenerator>.Instance.GenJsonRPC(
                    "sendLiveHeartBeat",
                    new Hashtable(){
                        {"user_meta",Manager<UserDao>.Instance.GetAutoUser().GenJson()},
                        {"video_id",vid},
                        {"video_title",vtitle}},
                    null, null
                );
    }
}
