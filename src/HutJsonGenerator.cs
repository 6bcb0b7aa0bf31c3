/*
 * Builds the JSON-RPC request tables behind HutHttpComp. Most builders reduce to
 * GenUserMetaHouseIdJson, which pairs the current auto user's metadata with a house id. The rest
 * either need only user metadata, through JsonGenerator.GenOnlyUserMetaParamsJson, or write their
 * own params table with extra fields. Every params table is built at call time from
 * UserDao.GetAutoUser(), so it reflects whichever user is current at that moment.
 */
using UnityEngine;
using System.Collections;

public class HutJsonGenerator : Manager<HutJsonGenerator> 
{
    public Hashtable GenGetHutInfo()
    {
        return Manager<JsonGenerator>.Instance.GenOnlyUserMetaParamsJson("getHutInfo");
    }

    /// <summary>
    /// Shared shape for single-house calls: params hold exactly user_meta and house_id, and method
    /// becomes the RPC method name. Requires a non-null auto user, because GenJson is called on it
    /// directly; a null hid is stored as a null value.
    /// </summary>
    public Hashtable GenUserMetaHouseIdJson(string method, string hid)
    {
        return Manager<JsonGenerator>.Instance.GenJsonRPC(
                            method,
                            new Hashtable
                            {
                                {"user_meta", Manager<UserDao>.Instance.GetAutoUser().GenJson()},
                                {"house_id", hid}
                            },
                            null, null);
    }

    public Hashtable GenGetHutSignData(string hid)
    {
        return GenUserMetaHouseIdJson("getHutSignData", hid);
    }

    public Hashtable GenUserHutSign(string hid)
    {
        return GenUserMetaHouseIdJson("userHutSign", hid);
    }

    /// <summary>
    /// Adds the online flag as a boxed bool, so these params carry three keys instead of two.
    /// </summary>
    public Hashtable GenUserOnline(string hid, bool online)
    {
        return Manager<JsonGenerator>.Instance.GenJsonRPC(
                  "userOnline",
                  new Hashtable
                            {
                                {"user_meta", Manager<UserDao>.Instance.GetAutoUser().GenJson()},
                                {"house_id", hid},
                                {"online",online}
                            },
                  null, null);
    }

    public Hashtable GenGetArtistItemInfos(string hid)
    {
        return GenUserMetaHouseIdJson("getArtistItemInfos", hid);
    }

    public Hashtable GenGetArtistItemRank(string hid)
    {
        return GenUserMetaHouseIdJson("getArtistItemRank", hid);
    }

    public Hashtable GenLikeHutObject(string hid, string objectCode)
    {
        return Manager<JsonGenerator>.Instance.GenJsonRPC(
                    "likeHutObject",
                    new Hashtable
                            {
                                {"user_meta", Manager<UserDao>.Instance.GetAutoUser().GenJson()},
                                {"house_id", hid},
                                {"object_code",objectCode}
                            },
                    null, null);
    }

    public Hashtable GenGetLotteryStatus(string hid)
    {
        return GenUserMetaHouseIdJson("getLotteryStatus", hid);
    }

    /// <summary>
    /// name and mobile are stored as given, with no checks. The trailing comma in the initializer
    /// is allowed by C# and adds no entry.
    /// </summary>
    public Hashtable GenJoinLottery(string hid, string name, string mobile)
    {
        return Manager<JsonGenerator>.Instance.GenJsonRPC(
                   "joinLottery",
                   new Hashtable
                            {
                                {"user_meta", Manager<UserDao>.Instance.GetAutoUser().GenJson()},
                                {"house_id", hid},
                                {"name",name},
                                {"mobile",mobile},
                            },
                   null, null);
    }

    /// <summary>
    /// No house id is sent; the params hold only user_meta, the same as for GenGetHutInfo and
    /// GenSharedByUser.
    /// </summary>
    public Hashtable GenGetUserBoard()
    {
        return Manager<JsonGenerator>.Instance.GenOnlyUserMetaParamsJson("getUserBoard");
    }

    public Hashtable GenGetLotteryUserList(string hid)
    {
        return GenUserMetaHouseIdJson("getLotteryUserList", hid);
    }

    public Hashtable GenPutBoard(string hid)
    {
        return GenUserMetaHouseIdJson("putBoard", hid);
    }

    public Hashtable GenDoesUserJoined(string hid)
    {
        return GenUserMetaHouseIdJson("doesUserJoined", hid);
    }

    /// <summary>
    /// Replaces house_id with lottery_id and adds inviter_code, so the request is keyed by lottery
    /// rather than by hut.
    /// </summary>
    public Hashtable GenInvitedByUser(string lotteryId, string inviterCode)
    {
        return Manager<JsonGenerator>.Instance.GenJsonRPC(
                   "invitedByUser",
                   new Hashtable
                            {
                                {"user_meta", Manager<UserDao>.Instance.GetAutoUser().GenJson()},
                                {"lottery_id", lotteryId},
                                {"inviter_code",inviterCode},
                            },
                   null, null);
    }

    public Hashtable GenSharedByUser()
    {
        return Manager<JsonGenerator>.Instance.GenOnlyUserMetaParamsJson("sharedByUser");
    }
}
