/*
 * Issues the hut and lottery requests against ServerURL.HutURL. Every method follows the same
 * path: HutJsonGenerator builds the JSON-RPC table, HttpPoster.Post sends it, and the supplied
 * parser turns the reply into the typed value passed to the success callback sa, while failures
 * reach fa as a string. Most calls are keyed by a house id hid; InvitedByUser uses a lottery id
 * instead, and GetHutInfo, GetUserBoard and SharedByUser need only the current user. A few calls
 * also notify UmengStat after posting.
 */
using UnityEngine;
using System.Collections.Generic;
public class HutHttpComp : Manager<HutHttpComp>
{
    /// <summary>
    /// Takes no house id; the request carries only the current user's metadata, and
    /// HutInfo.ParseJson builds the result.
    /// </summary>
    public void GetHutInfo(System.Action<HutInfo> sa, System.Action<string> fa)
    {
        Manager<HttpPoster>.Instance.Post<HutInfo>(
            Manager<HutJsonGenerator>.Instance.GenGetHutInfo(),
            ServerURL.HutURL,
            sa,
            fa,
            HutInfo.ParseJson);
    }

    public void GetHutSignData(string hid, System.Action<HutSignData> sa, System.Action<string> fa)
    {
        Manager<HttpPoster>.Instance.Post<HutSignData>(
            Manager<HutJsonGenerator>.Instance.GenGetHutSignData(hid),
            ServerURL.HutURL,
            sa,
            fa,
            HutSignData.ParseJson);
    }

    public void UserHutSign(string hid, System.Action<bool> sa, System.Action<string> fa)
    {
        Manager<HttpPoster>.Instance.Post<bool>(
            Manager<HutJsonGenerator>.Instance.GenUserHutSign(hid),
            ServerURL.HutURL,
            sa,
            fa,
            HttpPoster.CheckSuccess);
        // Called after Post returns and outside both callbacks, so it runs once per call whatever
        // the request's outcome.
        Manager<UmengStat>.Instance.SignInBtnClick();
    }

    /// <summary>
    /// The online flag is sent as a boolean alongside the house id; the reply is reduced to a
    /// success flag.
    /// </summary>
    public void UserOnline(string hid, bool online, System.Action<bool> sa, System.Action<string> fa)
    {
        Manager<HttpPoster>.Instance.Post<bool>(
            Manager<HutJsonGenerator>.Instance.GenUserOnline(hid, online),
            ServerURL.HutURL,
            sa,
            fa,
            HttpPoster.CheckSuccess);
    }

    public void GetArtistItemInfos(string hid, System.Action<List<HutObjInfo>> sa, System.Action<string> fa)
    {
        Manager<HttpPoster>.Instance.Post<List<HutObjInfo>>(
            Manager<HutJsonGenerator>.Instance.GenGetArtistItemInfos(hid),
            ServerURL.HutURL,
            sa,
            fa,
            HutObjInfo.ParseJsonObjs);
    }

    public void GetArtistItemRank(string hid, System.Action<List<HutObjLikeCount>> sa, System.Action<string> fa)
    {
        Manager<HttpPoster>.Instance.Post<List<HutObjLikeCount>>(
            Manager<HutJsonGenerator>.Instance.GenGetArtistItemRank(hid),
            ServerURL.HutURL,
            sa,
            fa,
            HutObjLikeCount.ParseJsonRanks);
    }

    public void LikeHutObject(string hid, string objCode, System.Action<bool> sa, System.Action<string> fa)
    {
        Manager<HttpPoster>.Instance.Post<bool>(
            Manager<HutJsonGenerator>.Instance.GenLikeHutObject(hid, objCode),
            ServerURL.HutURL,
            sa,
            fa,
            HttpPoster.CheckSuccess);
        // As in UserHutSign, this UmengStat call is not tied to the like request succeeding.
        Manager<UmengStat>.Instance.LikeObjectBtnClick();
    }

    public void GetLotteryStatus(string hid, System.Action<LotteryStatus> sa, System.Action<string> fa)
    {
        Manager<HttpPoster>.Instance.Post<LotteryStatus>(
            Manager<HutJsonGenerator>.Instance.GenGetLotteryStatus(hid),
            ServerURL.HutURL,
            sa,
            fa,
            LotteryStatus.ParseJson);
        // Runs each time the lottery status is requested, not only when a status arrives.
        Manager<UmengStat>.Instance.LotteryEnterBtnClick();
    }

    public void JoinLottery(string hid, string name, string mobile, System.Action<bool> sa, System.Action<string> fa)
    {
        Manager<HttpPoster>.Instance.Post<bool>(
            Manager<HutJsonGenerator>.Instance.GenJoinLottery(hid, name, mobile),
            ServerURL.HutURL,
            sa,
            fa,
            HttpPoster.CheckSuccess);
    }

    /// <summary>
    /// The result is the board_count field of the reply rather than a parsed object; a missing or
    /// non-int value makes the cast in the parser fail.
    /// </summary>
    public void GetUserBoard(System.Action<int> sa, System.Action<string> fa)
    {
        Manager<HttpPoster>.Instance.Post<int>(
            Manager<HutJsonGenerator>.Instance.GenGetUserBoard(),
            ServerURL.HutURL,
            sa,
            fa,
            arg => (int)arg["board_count"]);
    }

    public void GetLotteryUserList(string hid, System.Action<LotteryUserList> sa, System.Action<string> fa)
    {
        Manager<HttpPoster>.Instance.Post<LotteryUserList>(
            Manager<HutJsonGenerator>.Instance.GenGetLotteryUserList(hid),
            ServerURL.HutURL,
            sa,
            fa,
            LotteryUserList.ParseJson);
    }

    /// <summary>
    /// Posts the same putBoard request as PutBorad_v but keeps only board_count, as an int.
    /// </summary>
    public void PutBorad(string hid, System.Action<int> sa, System.Action<string> fa)
    {
        Manager<HttpPoster>.Instance.Post<int>(
            Manager<HutJsonGenerator>.Instance.GenPutBoard(hid),
            ServerURL.HutURL,
            sa,
            fa,
            arg => (int)arg["board_count"]);
    }

    /// <summary>
    /// Same request as PutBorad; here the whole reply is parsed into a LotteryUserBoard instead of
    /// a single count.
    /// </summary>
    public void PutBorad_v(string hid, System.Action<LotteryUserBoard> sa, System.Action<string> fa)
    {
        Manager<HttpPoster>.Instance.Post<LotteryUserBoard>(
            Manager<HutJsonGenerator>.Instance.GenPutBoard(hid),
            ServerURL.HutURL,
            sa,
            fa,
            LotteryUserBoard.ParseJson);
    }

    /// <summary>
    /// The answer comes from the joined field, cast directly to bool, rather than from the generic
    /// success check.
    /// </summary>
    public void DoesUserJoined(string hid, System.Action<bool> sa, System.Action<string> fa)
    {
        Manager<HttpPoster>.Instance.Post<bool>(
            Manager<HutJsonGenerator>.Instance.GenDoesUserJoined(hid),
            ServerURL.HutURL,
            sa,
            fa,
            arg => (bool)arg["joined"]);
    }

    /// <summary>
    /// Keyed by lotteryId rather than a house id; the reply is parsed as a LotteryUserBoard, as in
    /// PutBorad_v.
    /// </summary>
    public void InvitedByUser(string lotteryId, string inviterCode, System.Action<LotteryUserBoard> sa, System.Action<string> fa)
    {
        Manager<HttpPoster>.Instance.Post<LotteryUserBoard>(
            Manager<HutJsonGenerator>.Instance.GenInvitedByUser(lotteryId, inviterCode),
            ServerURL.HutURL,
            sa,
            fa,
            LotteryUserBoard.ParseJson);
    }

    /// <summary>
    /// Needs no id: the request carries only user_meta, and HttpPoster.CheckSuccess reduces the
    /// reply to a flag.
    /// </summary>
    public void SharedByUser(System.Action<bool> sa, System.Action<string> fa)
    {
        Manager<HttpPoster>.Instance.Post<bool>(
            Manager<HutJsonGenerator>.Instance.GenSharedByUser(),
            ServerURL.HutURL,
            sa,
            fa,
            HttpPoster.CheckSuccess);
    }
}
