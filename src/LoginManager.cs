/*
 * Runs the login scene: phone and password login, QQ, Sina Weibo and WeChat login through
 * ShareSDK, and the captcha-based register and reset-password flow. Each server call opens a
 * loading box first, and each callback closes the top dialog when the queue is not empty before
 * acting. A successful login or register stores the user id and token, fetches galaxy info and
 * loads MainPage; if that fetch fails the user follows EXO and the fetch runs again. The phone and
 * captcha from earlier pages are kept in fields for later calls, and Update empties inputs whose
 * objects are inactive.
 */
using UnityEngine;
using System.Collections;
using System.Text.RegularExpressions;
using System;
using System.Net.Sockets;
using cn.sharesdk.unity3d;


public class LoginManager : MonoBehaviour 
{
    /// <summary>
    /// Set in Awake, so it holds the last LoginManager to wake.
    /// </summary>
    public static LoginManager Instance;

    public ShareSDK ssdk;

    public UILabel SendPhoneLabel;
    public UILabel SendPhoneAgainLabel;
	public PageAnimation LoginAni;
	public PageAnimation InputPhoneAni;
	public PageAnimation CaptchaAni;
	public PageAnimation PasswdAni;
    public PageAnimation ServiceAni;
	public UIInput User;
	public UIInput Password;
    public string Userid;
    public PageAnimation FindArtistAni;
	public UIInput InputPhonePage; 
	private string phone ;
	public UIInput Captcha;
	private string captcha;
	public UIInput Passwd;
	public UIInput RePasswd;
    public UIInput MyQQnum;
    /// <summary>
    /// Captcha purpose passed to SendCaptcha: 0 for register, 1 for reset password. It keeps 3
    /// until SureSendCaptcha sets it, and SendCapthaAgain reuses the last value.
    /// </summary>
    int usage=3;
	void Awake()
	{
		Instance = this;
	}
	void Start () 
	{
        Application.runInBackground = true;
        // Falls back to a ShareSDK on the same GameObject when none is assigned; with neither, the
        // next line throws.
        if (ssdk == null)
        {
            ssdk = this.gameObject.GetComponent<ShareSDK>();
        }
        // Every ShareSDK user-info result, from any of the three platforms, arrives in
        // GetUserInfoResultHandler.
        ssdk.showUserHandler = GetUserInfoResultHandler;
	}

    void Update()
    {
        // Runs every frame: the two labels mirror the typed phone and the stored phone, and any
        // input whose GameObject is hidden is emptied, so a page reopens blank.
        SendPhoneLabel.text = InputPhonePage.value;
        SendPhoneAgainLabel.text = phone;
				if (User.gameObject.activeSelf == false) {
						User.value = string.Empty;
				}
				if (Password.gameObject.activeSelf == false) {
						Password.value = string.Empty;
				}
				if (InputPhonePage.gameObject.activeSelf == false) {
						InputPhonePage.value = string.Empty;
				}
				if (Captcha.gameObject.activeSelf == false) {
						// Hiding the captcha page also resets LoginAniManager's countdown to 60
						// and its goTime to 0.
						LoginAniManager.Instance.countTime = 60f;
						LoginAniManager.Instance.goTime = 0;
						Captcha.value = string.Empty;
				}
				if (Passwd.gameObject.activeSelf == false) {
						Passwd.value = string.Empty;
				}

				if (RePasswd.gameObject.activeSelf == false) {
						RePasswd.value = string.Empty;
				}

    }

	#region 第三方登录
	
	public void LoginByQQ()
    {
		Debug.Log("QQ登陆");
         // Each platform login cancels any stored authorization and then requests user info; the
         // answer comes back through GetUserInfoResultHandler.
         ssdk.CancelAuthorize(PlatformType.QQ);
         ssdk.GetUserInfo(PlatformType.QQ);
	}

    public void LoginBySina()
    {
		Debug.Log("sina登陆");
        ssdk.CancelAuthorize(PlatformType.SinaWeibo);
        ssdk.GetUserInfo(PlatformType.SinaWeibo);
      
    }

	public void LoginByWeChat()
	{
		Debug.LogError("微信登陆");
        ssdk.CancelAuthorize(PlatformType.WeChat);
		ssdk.GetUserInfo(PlatformType.WeChat);
	}

    /// <summary>
    /// 授权回调
    /// </summary>
    void GetUserInfoResultHandler(ResponseState state, PlatformType type, Hashtable user)
    {
        string screen_nick = string.Empty;
        string headImageURL = string.Empty;
        string thirdId = string.Empty;
        // Split replaces this array, so its size of 1000 is never used for the Sina or QQ id.
        string[] split = new string[1000];
        string location = string.Empty;
        string city = string.Empty;
        string province = string.Empty;  //第三方平台有的返回市，有的返回省
        int thirdType=0;


        if (state == ResponseState.Success)
        {
            Debug.Log("User Info && User Info" + Regex.Unescape(MiniJSON.jsonEncode(user)));
            switch (type)
            {
                case PlatformType.SinaWeibo:
                    // Sina and QQ values pass through Regex.Unescape to turn escape sequences into
                    // characters; WeChat values are used as they are. A missing key makes ToString
                    // throw on null.
                    screen_nick = UniCodeToString(user["screen_name"].ToString());
                    location = UniCodeToString(user["location"].ToString());
                    headImageURL =UniCodeToString(user["profile_image_url"].ToString());
                    split = headImageURL.Split('/');
                    // The Sina id is the fourth-from-last path segment of the image URL: for
                    // segments A/B/C/D/E, Length 5 minus 4 picks B. Fewer than four segments
                    // throws.
                    thirdId = split[split.Length - 4];
                    thirdType = 3;
					Debug.Log("SINA"+screen_nick+location+headImageURL+thirdId);
                    break;
				
                case PlatformType.QQ:
					screen_nick =UniCodeToString(user["nickname"].ToString());
					headImageURL = UniCodeToString(user["figureurl_qq_2"].ToString());
                    city = UniCodeToString(user["city"].ToString());
                    province = UniCodeToString (user["province"].ToString());
                    split = headImageURL.Split('/');
                    // The QQ id is the second-to-last segment: for segments A/B/C/D, Length 4
                    // minus 2 picks C.
                    thirdId = split[split.Length - 2];
                    thirdType = 1;
					Debug.Log("QQ"+screen_nick+headImageURL+province+city+thirdId);
					break;
				
                case PlatformType.WeChat:
                    screen_nick = user["nickname"].ToString();
					headImageURL = user["headimgurl"].ToString();
                    thirdId = user["openid"].ToString();
                    province = user["province"].ToString();
                    city = user["city"].ToString();
                    thirdType = 2;
					Debug.Log("WeChat" + screen_nick + "fff" + headImageURL + " FF" + thirdId + province + city);
                    break;

            }
			// The loading box stays up until LoginSuccess or LoginFail closes it; a platform
			// outside the three cases reaches the server call with thirdType 0 and empty fields.
			dialogmanager.Instance.OpenLoading(8, null, null);
            //调用自己后台接口进行第三方登陆
            Manager<LoginHttpComp>.Instance.ThirdPartyLogin(thirdType, thirdId, screen_nick, headImageURL, LoginSuccess, LoginFail);

        }

        else if (state == ResponseState.Fail)
        {
			dialogmanager.Instance.PopupFadeOutMessage("您还没有该平台",0,2f);
            print("fail! error code = " + user["error_code"] + "; error msg = " + user["error_msg"]);
        }
        else if (state == ResponseState.Cancel)
        {
            print("cancel !");
        }
    }

    //取消第三方登陆
    public void CancelLoginByThird()
    {
			ssdk.CancelAuthorize(PlatformType.QQ);
			ssdk.CancelAuthorize(PlatformType.SinaWeibo);
			ssdk.CancelAuthorize(PlatformType.WeChat);
    }

	//字符串解码
	public string UniCodeToString(string unicode)
	{
        // Regex.Unescape throws ArgumentException on an escape it cannot parse.
        return Regex.Unescape(unicode);     
	}

	#endregion 第三方登录
	
	#region 账号密码登录
	//账号密码登录
	public void PhonePasswdLogin()
	{
        // Throws if no active object named User with a UIInput exists.
        Debug.Log(GameObject.Find("User").GetComponent<UIInput>().value);
        if (string.IsNullOrEmpty(User.value))
        {
            dialogmanager.Instance.PopupFadeOutMessage("请输入用户名", 0, 2f);
        }
        else if (string.IsNullOrEmpty(Password.value))
        {
            dialogmanager.Instance.PopupFadeOutMessage("请输入密码", 0, 2f);
        }
        else
        {
            Debug.Log("进入");
            dialogmanager.Instance.OpenLoading(8, null, null);
            Manager<LoginHttpComp>.Instance.PhonePasswdLogin(User.value, Password.value, LoginSuccess, LoginFail);
        }
	}


	private void LoginSuccess(UserMeta um)
	{
		// The QueueCount guard avoids calling CloseDialog on an empty queue; every callback below
		// closes the loading box the same way.
		if (dialogmanager.Instance.QueueCount() > 0)
		{
			dialogmanager.Instance.CloseDialog(true);
		}
		Debug.Log("uid: " + um.UserID);
		LoginOrRegister(um);
	}

	private void LoginOrRegister(UserMeta um)
	{
		// Register success also comes through here, so both paths store the id and token before
		// fetching galaxy info.
		Manager<UserDao>.Instance.InsertUserMeta(um.UserID, um.UserToken);
		Debug.Log(um.UserID+"缓存 userid");
        Userid = um.UserID;

		dialogmanager.Instance.OpenLoading(8, null, null);
		// Success loads MainPage; failure follows EXO and fetches again, so each failed fetch
		// after a successful follow starts another round.
		Manager<ArtistHttpComp>.Instance.FetchGalaxyInfo(FetchGalaxyInfoSuccess, FethGalaxyInfoFail);
	}

	private void FetchGalaxyInfoSuccess (GalaxyInfo galaxyInfo)
	{
        if (dialogmanager.Instance.QueueCount() > 0)
        {
            dialogmanager.Instance.CloseDialog(true);
        }
        //进入
		Application.LoadLevel("MainPage");
        GetAudios.Instance.MusicStart();
	}

	void FethGalaxyInfoFail(string msg)
	{
        if (dialogmanager.Instance.QueueCount() > 0)
        {
            dialogmanager.Instance.CloseDialog(true);
        }
        //关注EXO
        dialogmanager.Instance.OpenLoading(8, null, null);
        // Following EXO is the fallback when galaxy info cannot be fetched; its success repeats
        // the fetch.
        Manager<ArtistHttpComp>.Instance.FollowArtist("EXO", FollowArtistSuccess, FollowArtistFail);
	}

    void FollowArtistSuccess(bool obj)
    {
        if (dialogmanager.Instance.QueueCount() > 0)
        {
            dialogmanager.Instance.CloseDialog(true);
        }
        dialogmanager.Instance.OpenLoading(8, null, null);
        Manager<ArtistHttpComp>.Instance.FetchGalaxyInfo(FetchGalaxyInfoSuccess, FethGalaxyInfoFail);

    }

    void FollowArtistFail(string msg)
    {
        if (dialogmanager.Instance.QueueCount() > 0)
        {
            dialogmanager.Instance.CloseDialog(true);
        }
        dialogmanager.Instance.PopupFadeOutMessage(msg, 0, 2f);
    }

    void LoginFail(string msg)
	{
        if (dialogmanager.Instance.QueueCount() > 0)
        {
            dialogmanager.Instance.CloseDialog(true);
        }
        Debug.Log("fail msg is " + msg);
        dialogmanager.Instance.PopupFadeOutMessage(msg, 0, 2f);
	}

	#endregion 账号密码登录

	#region 注册或找回密码
	//发送验证码到手机
	public void SureSendCaptcha()
	{
		// IntoPage selects the usage code; the no case leaves usage unchanged.
		switch (LoginAniManager.Instance.IntoPage)
		{
			case RegisterOrBackPw.Register:
				usage = 0;
				break;
			case RegisterOrBackPw.BackPw:
				usage = 1;
				break;
		}
		// The phone is copied here because Update empties the input once its page hides; captcha
		// checks, resend, register and reset all use this copy.
		phone = InputPhonePage.value;
		LoginAniManager.Instance.HideSurePage();
		LoginAniManager.Instance.CanDown = true;

		dialogmanager.Instance.OpenLoading(8, null, null);
		Manager<LoginHttpComp>.Instance.SendCaptcha(phone, usage, SendCapthSuccess, SendCapthFail);
	}

	private void SendCapthFail(string msg)
	{
		Debug.Log(msg);
		if (dialogmanager.Instance.QueueCount() > 0)
		{
			dialogmanager.Instance.CloseDialog(true);
		}
        dialogmanager.Instance.PopupFadeOutMessage(msg, 0, 2f);
	}
	
	/// <summary>
	/// On success the phone page hides and the captcha page shows.
	/// </summary>
	private void SendCapthSuccess(bool obj)
	{
        if (dialogmanager.Instance.QueueCount() > 0)
        {
            dialogmanager.Instance.CloseDialog(true);
        }
		InputPhoneAni.LoginHide();
		CaptchaAni.Login();
	}

	private void OnCaptchBack(object[] obj)
	{
		CaptchaAni.LoginHide();
		InputPhoneAni.Login();
	}


	//点击重新获取发送验证码
	public void SendCapthaAgain()
	{
		// Restarts the countdown through LoginAniManager, then resends to the stored phone with
		// the stored usage.
		LoginAniManager.Instance.SendCaptchAgain();
		
		dialogmanager.Instance.OpenLoading(8, null, null);
		Manager<LoginHttpComp>.Instance.SendCaptcha(phone, usage, SendCapthAgainSuccess, SendCapthAgainFail);
	}
	
	private void SendCapthAgainSuccess(bool obj)
	{
        // A resend only closes the loading box; the captcha page stays as it is.
        if (dialogmanager.Instance.QueueCount() > 0)
        {
            dialogmanager.Instance.CloseDialog(true);
        }

	}

	private void SendCapthAgainFail(string msg)
	{
		if (dialogmanager.Instance.QueueCount() > 0)
		{
			dialogmanager.Instance.CloseDialog(true);
		}
        dialogmanager.Instance.PopupFadeOutMessage(msg, 0, 2f);
	}


	//校验验证码
	public void CheckCaptch()
	{
		// Stored for the later Register or ResetPwd call, which Update would otherwise lose once
		// the captcha page hides.
		captcha = Captcha.value;
		dialogmanager.Instance.OpenLoading(8, null, null);
		Manager<LoginHttpComp>.Instance.CheckCaptcha(phone, captcha, CheckCapthSuccess, CheckCapthFail);
	}
	private void CheckCapthSuccess(bool obj)
	{
        if (dialogmanager.Instance.QueueCount() > 0)
        {
            dialogmanager.Instance.CloseDialog(true);
        }
		CaptchaAni.LoginHide();
		PasswdAni.Login();
		LoginAniManager.Instance.IntoPasswordPage();
		Debug.Log(obj);
	}

	private void CheckCapthFail(string msg)
	{
        if (dialogmanager.Instance.QueueCount() > 0)
        {
            dialogmanager.Instance.CloseDialog(true);
        }
		Debug.Log(msg);
        dialogmanager.Instance.PopupFadeOutMessage(msg, 0, 2f);
	}

	//设置密码
	public void CheckPasswd()
	{
        // Mismatch is checked first, then a minimum length of 6; no upper bound is checked here.
        if (Passwd.value != RePasswd.value)
        {
            dialogmanager.Instance.PopupFadeOutMessage("两次密码不一致",0,2f);
        }
        else if (Passwd.value.Length < 6)
        {
            dialogmanager.Instance.PopupFadeOutMessage("密码应在6-20位",0,2f);
        }
        else 
        {
            // For the no value nothing is sent and no message appears.
            switch (GameObject.Find("ScriptsManager").GetComponent<LoginAniManager>().IntoPage)
            {
                case RegisterOrBackPw.Register:
                    dialogmanager.Instance.OpenLoading(8, null, null);
                    Manager<LoginHttpComp>.Instance.Register(phone, Passwd.value, captcha, RegisterSuccess, RegisterFail);
                    break;
                case RegisterOrBackPw.BackPw:
                    dialogmanager.Instance.OpenLoading(8, null, null);
                    Manager<LoginHttpComp>.Instance.ResetPwd(phone, Passwd.value, captcha, ResetPwdSuccess, ResetPwdFail);
                    break;
                case RegisterOrBackPw.no:
                    break;
            }
        }
	}

	private void ResetPwdFail(string msg)
	{
        if (dialogmanager.Instance.QueueCount() > 0)
        {
            dialogmanager.Instance.CloseDialog(true);
        }
        Debug.Log(msg);
        dialogmanager.Instance.PopupFadeOutMessage(msg, 0, 2f);
	}

	/// <summary>
	/// After a reset, moves from the password page to the login page and logs in with the stored
	/// phone and new password, so success continues into LoginSuccess.
	/// </summary>
	private void ResetPwdSuccess(bool obj)
	{
        if (dialogmanager.Instance.QueueCount() > 0)
        {
            dialogmanager.Instance.CloseDialog(true);
        }
		dialogmanager.Instance.PopupFadeOutMessage("重置密码成功！",0,2f);
        PasswdAni.LoginHide();
        LoginAni.Login();
        dialogmanager.Instance.OpenLoading(8, null, null);
        Manager<LoginHttpComp>.Instance.PhonePasswdLogin(phone,Passwd.value,LoginSuccess,LoginFail);
	}
	
	//注册成功
	void RegisterSuccess(UserMeta obj)
	{
        if (dialogmanager.Instance.QueueCount() > 0)
        {
            dialogmanager.Instance.CloseDialog(true);
        }
        PasswdAni.LoginHide();
        LoginOrRegister(obj);
	}
	
	void RegisterFail(string msg)
	{
        if (dialogmanager.Instance.QueueCount() > 0)
        {
            dialogmanager.Instance.CloseDialog(true);
        }
        Debug.Log(msg);
        dialogmanager.Instance.PopupFadeOutMessage(msg, 0, 2f);
	} 
	#endregion 注册或找回密码
    #region 送家小帮手内测
    public void CommitQQ()
    {
        if (string.IsNullOrEmpty(MyQQnum.value))
        {
            dialogmanager.Instance.PopupFadeOutMessage("QQ号不能为空", 0, 2f);
        }
        else
        {
            // The field is cleared before the post, so a second tap with no new input is stopped
            // by the empty check. A failed post puts the number back and shows the server's message.
            string qqNum = MyQQnum.value;
            MyQQnum.value = string.Empty;
            // The lambdas capture qqNum, so the failure handler restores the exact number that was
            // sent; HttpPoster.CheckSuccess is passed as the success check.
            Manager<HttpPoster>.Instance.Post<bool>(Manager<JsonGenerator>.Instance.GenParamsSaveQQRequest(qqNum), ServerURL.LiveURL, (bool obj) =>
            {
                dialogmanager.Instance.PopupFadeOutMessage("您已提交，请等待我们的客服联系您", 0, 2f);
            }, (string msg) =>
            {
                MyQQnum.value = qqNum;
                dialogmanager.Instance.PopupFadeOutMessage(msg, 0, 2f);
            }, HttpPoster.CheckSuccess);
        }
    }
    #endregion
}
