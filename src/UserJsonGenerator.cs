/*
 * Builds JSON-RPC request payloads for user-account calls. Each method fills a Hashtable with
 * named parameters and passes it with a method name to JsonGenerator's GenJsonRPC, returning that
 * result without sending it. The JsonGenerator manager must have been deserialized first, or its
 * Instance is null and every method throws. Three login shapes share the method name login and
 * differ only in their parameters.
 */
using System.Collections;
using System.Security.Cryptography;
using UnityEngine;


public class UserJsonGenerator : Manager<UserJsonGenerator>
{
    /// <summary>
    /// usage is passed through unchanged; its values are not interpreted here.
    /// </summary>
    public Hashtable GenSendCaptchaJson(string phone, int usage)
    {
        JsonGenerator generator = Manager<JsonGenerator>.Instance;
        string method = "sendCaptcha";
        Hashtable paramHt = new Hashtable();
        paramHt.Add("user_phone", phone);
        paramHt.Add("usage", usage);

        return generator.GenJsonRPC(method, paramHt);
    }

    /// <summary>
    /// Sends the captcha the user typed for that phone so the server can check it.
    /// </summary>
    public Hashtable GenCheckCaptchaJson(string phone, string captcha)
    {
        JsonGenerator generator = Manager<JsonGenerator>.Instance;
        string method = "checkCaptcha";
        Hashtable paramHt = new Hashtable();
        paramHt.Add("user_phone", phone);
        paramHt.Add("captcha", captcha);

        return generator.GenJsonRPC(method, paramHt);
    }

    /// <summary>
    /// Registration sends phone, password and captcha together in one request.
    /// </summary>
    public Hashtable GenRegisterJson(string phone, string passwd, string captcha)
    {
        JsonGenerator generator = Manager<JsonGenerator>.Instance;
        string method = "register";
        Hashtable paramHt = new Hashtable();
        paramHt.Add("user_phone", phone);
        paramHt.Add("user_pwd", passwd);
        paramHt.Add("captcha", captcha);

        return generator.GenJsonRPC(method, paramHt);
    }

    /// <summary>
    /// user_meta is the nested result of UserMeta.GenJson, not a flat value.
    /// </summary>
    public Hashtable GenSetNickName(UserMeta um, string nickName)
    {
        JsonGenerator generator = Manager<JsonGenerator>.Instance;
        string method = "setNickName";
        Hashtable paramHt = new Hashtable();
        paramHt.Add("user_meta", um.GenJson());
        paramHt.Add("nickname", nickName);

        return generator.GenJsonRPC(method, paramHt);
    }

    /// <summary>
    /// Phone and password login.
    /// </summary>
    public Hashtable GenPhonePwdLogin(string phone, string passwd)
    {
        JsonGenerator generator = Manager<JsonGenerator>.Instance;
        string method = "login";
        Hashtable paramHt = new Hashtable();
        paramHt.Add("user_phone", phone);
        paramHt.Add("user_pwd", passwd);

        return generator.GenJsonRPC(method, paramHt);
    }

    /// <summary>
    /// Third-party login: type, id, nickname and avatar replace the phone and password.
    /// </summary>
    public Hashtable GenThirdPartyLogin(int type, string id, string nickname, string avatar)
    {
        JsonGenerator generator = Manager<JsonGenerator>.Instance;
        string method = "login";
        Hashtable paramHt = new Hashtable();
        paramHt.Add("third_party_type", type);
        paramHt.Add("third_party_id", id);
        paramHt.Add("third_party_nickname", nickname);
        paramHt.Add("third_party_avatar", avatar);

        return generator.GenJsonRPC(method, paramHt);
    }

    /// <summary>
    /// Auto login carries only the stored user_meta and no credentials.
    /// </summary>
    public Hashtable GenAutoLogin(UserMeta um)
    {
        JsonGenerator generator = Manager<JsonGenerator>.Instance;
        string method = "login";
        Hashtable paramHt = new Hashtable();
        paramHt.Add("user_meta", um.GenJson());

        return generator.GenJsonRPC(method, paramHt);
    }

    /// <summary>
    /// Same parameter set as register, sent under resetPwd.
    /// </summary>
    public Hashtable GenResetPasswd(string phone, string pwd, string captcha)
    {
        JsonGenerator generator = Manager<JsonGenerator>.Instance;
        string method = "resetPwd";
        Hashtable paramHt = new Hashtable();
        paramHt.Add("user_phone", phone);
        paramHt.Add("user_pwd", pwd);
        paramHt.Add("captcha", captcha);

        return generator.GenJsonRPC(method, paramHt);
    }

    /// <summary>
    /// user_meta comes from UserDao's auto user, so the UserDao manager must also be deserialized;
    /// uid names the user being fetched.
    /// </summary>
    public Hashtable GenFetchUserInfo(string uid)
    {
        JsonGenerator generator = Manager<JsonGenerator>.Instance;
        string method = "fetchUserInfo";
        Hashtable paramHt = new Hashtable();
        paramHt.Add("user_meta", Manager<UserDao>.Instance.GetAutoUser().GenJson());
        paramHt.Add("user_id", uid);

        return generator.GenJsonRPC(method, paramHt);
    }


    /// <summary>
    /// user_meta always comes from UserDao's auto user; userInfo and userDetail are each serialized
    /// by their own GenJson.
    /// </summary>
    public Hashtable GenUpdateUserInfo(UserMeta userMeta, UserInfo userInfo, UserDetail userDetail)
    {
        JsonGenerator generator = Manager<JsonGenerator>.Instance;
        string method = "updateUserInfo";
        Hashtable paramHt = new Hashtable();
        paramHt.Add("user_meta", Manager<UserDao>.Instance.GetAutoUser().GenJson());
        paramHt.Add("user_info", userInfo.GenJson());
        paramHt.Add("user_detail", userDetail.GenJson());

        return generator.GenJsonRPC(method, paramHt);
    }

    /// <summary>
    /// Follow and unfollow build identical payloads that differ only in method name.
    /// </summary>
    public Hashtable GenFollowABuddy(UserMeta userMeta, string otherUid)
    {
        JsonGenerator generator = Manager<JsonGenerator>.Instance;
        string method = "followABuddy";
        Hashtable paramHt = new Hashtable();
        paramHt.Add("user_meta", Manager<UserDao>.Instance.GetAutoUser().GenJson());
        paramHt.Add("user_id", otherUid);

        return generator.GenJsonRPC(method, paramHt);
    }

    public Hashtable GenUnFollowABuddy(UserMeta userMeta, string otherUid)
    {
        JsonGenerator generator = Manager<JsonGenerator>.Instance;
        string method = "unFollowABuddy";
        Hashtable paramHt = new Hashtable();
        // Same source for user_meta as the follow request above.
        paramHt.Add("user_meta", Manager<UserDao>.Instance.GetAutoUser().GenJson());
        paramHt.Add("user_id", otherUid);

        return generator.GenJsonRPC(method, paramHt);
    }
}
