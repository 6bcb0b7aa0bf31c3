/*
 * Posts user profile and follow requests to ServerURL.UserURL. Unlike the other HttpComp classes,
 * it takes the UserMeta explicitly for updates and follows. Its boolean replies go through its own
 * CheckSuccess, which logs the raw success value first.
 */
using UnityEngine;
using System.Collections;

public class UserHttpComp : Manager<UserHttpComp>
{
    public void FetchUserInfo(string uid, System.Action<User> sa, System.Action<string> fa)
    {
        Manager<HttpPoster>.Instance.Post<User>(
            Manager<UserJsonGenerator>.Instance.GenFetchUserInfo(uid),
            ServerURL.UserURL,
            sa,
            fa,
            User.ParseJson);
    }

    /// <summary>
    /// Logs result["success"] to the Unity console, then returns it cast to bool. A missing key or
    /// a non-bool value makes the cast throw after the log.
    /// </summary>
    private bool CheckSuccess(Hashtable result)
    {
        Debug.Log(result["success"]);
        return (bool)result["success"];
    }

    public void UpdateUserInfo(UserMeta userMeta, UserInfo userInfo, UserDetail userDetail,
        System.Action<bool> sa, System.Action<string> fa)
    {
        Manager<HttpPoster>.Instance.Post<bool>(
            Manager<UserJsonGenerator>.Instance.GenUpdateUserInfo(userMeta, userInfo, userDetail),
            ServerURL.UserURL,
            sa,
            fa,
            CheckSuccess);
    }

    public void FollowABuddy(UserMeta userMeta, string otherUid,
        System.Action<bool> sa, System.Action<string> fa)
    {
        Manager<HttpPoster>.Instance.Post<bool>(
            Manager<UserJsonGenerator>.Instance.GenFollowABuddy(userMeta, otherUid),
            ServerURL.UserURL,
            sa,
            fa,
            CheckSuccess);
    }

    public void UnFollowABuddy(UserMeta userMeta, string otherUid,
       System.Action<bool> sa, System.Action<string> fa)
    {
        Manager<HttpPoster>.Instance.Post<bool>(
            Manager<UserJsonGenerator>.Instance.GenUnFollowABuddy(userMeta, otherUid),
            ServerURL.UserURL,
            sa,
            fa,
            CheckSuccess);
    }
}
