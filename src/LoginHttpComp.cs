/*
 * Handles sign-in. On start it chooses between the Login scene and an automatic login. Its public
 * methods post login, captcha, registration and password-reset requests to ServerURL.LoginURL
 * through HttpPoster, with each request built by UserJsonGenerator. Calls that return a user parse
 * the reply with UserMeta.ParseJson, and the others reduce it to a success flag. Results reach the
 * caller only through the sa and fa callbacks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoginHttpComp : Manager<LoginHttpComp>
{
    //Method
    private void Start()
    {
        auto();
    }

    /// <summary>
    /// Coroutine that, once started, waits one second of scaled game time and then repeats the same
    /// check as Start.
    /// </summary>
    IEnumerator WaitAutoLogin()
    {
        yield return new WaitForSeconds(1f);
        auto();
    }

    private void auto()
    {
        var um = Manager<UserDao>.Instance.GetAutoUser();
        // A stored user without a token cannot log in automatically, so both cases send the player
        // to the Login scene.
        if(um == null || um.UserToken == null)
        {
            Application.LoadLevel("Login");
        }
        else
        {
            // Marks the session as an automatic login before the request goes out.
            Manager<GameData>.Instance.Auto = Login.Auto;
            Manager<LoginHttpComp>.Instance.AutoLogin
                (um, (UserMeta obj) =>
                {
                    // The returned UserMeta is not used here. Unity loads the scene at the end of
                    // the frame, so MusicStart still runs in this callback.
                    Application.LoadLevel("MainPage");
                    GetAudios.Instance.MusicStart();
                }
                , (string obj) => { Application.LoadLevel("Login"); }
                );
        }
    }

    public void AutoLogin(UserMeta um, System.Action<UserMeta> sa, System.Action<string> fa)
    {
        Manager<HttpPoster>.Instance.Post<UserMeta>(
            Manager<UserJsonGenerator>.Instance.GenAutoLogin(um),
            ServerURL.LoginURL,
            sa, fa, UserMeta.ParseJson);
    }

    public void PhonePasswdLogin(string phone, string passwd, System.Action<UserMeta> sa, System.Action<string> fa)
    {
        Manager<HttpPoster>.Instance.Post<UserMeta>(Manager<UserJsonGenerator>.Instance.GenPhonePwdLogin(phone, passwd),
            ServerURL.LoginURL, sa, fa, UserMeta.ParseJson);
    }

    /// <summary>
    /// usage is passed through unchanged as an int to GenSendCaptchaJson; the reply is reduced to a
    /// success flag.
    /// </summary>
    public void SendCaptcha(string phone, int usage, System.Action<bool> sa, System.Action<string> fa)
    {
        Manager<HttpPoster>.Instance.Post<bool>(
            Manager<UserJsonGenerator>.Instance.GenSendCaptchaJson(phone, usage),
            ServerURL.LoginURL,
            sa,
            fa,
            HttpPoster.CheckSuccess);
    }

    public void CheckCaptcha(string phone, string captcha, System.Action<bool> sa, System.Action<string> fa)
    {
        Manager<HttpPoster>.Instance.Post<bool>(
            Manager<UserJsonGenerator>.Instance.GenCheckCaptchaJson(phone, captcha),
            ServerURL.LoginURL,
            sa,
            fa,
            HttpPoster.CheckSuccess);
    }

    public void Register(string phone, string passwd, string captcha, System.Action<UserMeta> sa, System.Action<string> fa)
    {
        Manager<HttpPoster>.Instance.Post<UserMeta>(
            Manager<UserJsonGenerator>.Instance.GenRegisterJson(phone,passwd, captcha),
            ServerURL.LoginURL,
            sa,
            fa,
            UserMeta.ParseJson);
    }

    public void ResetPwd(string phone, string pwd, string captcha, System.Action<bool> sa, System.Action<string> fa)
    {
        Manager<HttpPoster>.Instance.Post<bool>(
            Manager<UserJsonGenerator>.Instance.GenResetPasswd(phone, pwd, captcha),
            ServerURL.LoginURL,
            sa,
            fa,
            HttpPoster.CheckSuccess);
    }

    /// <summary>
    /// type, id, nickname and avatar are passed unchanged to GenThirdPartyLogin; as with the phone
    /// login, a successful reply yields a UserMeta.
    /// </summary>
    public void ThirdPartyLogin(int type, string id, string nickname, string avatar, 
        System.Action<UserMeta> sa, System.Action<string> fa)
    {
        Manager<HttpPoster>.Instance.Post<UserMeta>(
            Manager<UserJsonGenerator>.Instance.GenThirdPartyLogin(type, id, nickname, avatar),
            ServerURL.LoginURL,
            sa,
            fa,
            UserMeta.ParseJson);
    }
}
