// Stand-in for ShareSDK's Unity component: GetUserInfo answers with the profile set for that platform.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace cn.sharesdk.unity3d
{
    public enum PlatformType { SinaWeibo, QQ, WeChat }

    public enum ResponseState { Success, Fail, Cancel }

    public delegate void GetUserInfoResultEvent(ResponseState state, PlatformType type, Hashtable user);

    public class ShareSDK : MonoBehaviour
    {
        // The answer per platform, set by a test or the Player: a profile gives Success, null gives Cancel, none gives Fail.
        public static Dictionary<PlatformType, Hashtable> Profiles = new Dictionary<PlatformType, Hashtable>();

        public GetUserInfoResultEvent showUserHandler;

        public void GetUserInfo(PlatformType type)
        {
            Hashtable user;
            if (!Profiles.TryGetValue(type, out user))
                showUserHandler(ResponseState.Fail, type, new Hashtable { { "error_code", -1 }, { "error_msg", "not authorized" } });
            else
                showUserHandler(user == null ? ResponseState.Cancel : ResponseState.Success, type, user);
        }

        public void CancelAuthorize(PlatformType type) { }
    }
}
