/*
 * Builds the Login scene's pages, popups and managers by hand on top of the boot scene, then
 * drives login, third-party login, registration, password reset, page switches, QQ submission and
 * logout through LoginManager, LoginAniManager and LoginAndroidback against ServerState.
 * LoginScene must run first, because it fills the lm, am and back fields that every other helper
 * uses. SendCode and CheckCode carry a phone number through the phone and captcha pages that
 * register and reset share. Login and LoggedIn check that the user ends on MainPage, is stored for
 * auto-login and has music playing. The last tests check form validation, the back-key stack and
 * dialogmanager without the login scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using cn.sharesdk.unity3d;
using FamilyLogin;
using UnityEngine;
using Xunit;

public class LoginTests : SceneTest
{
    /// <summary>
    /// These three fields are set only by LoginScene, so they stay null in L8, B5 and B6, which do
    /// not build it.
    /// </summary>
    LoginManager lm;
    LoginAniManager am;
    LoginAndroidback back;
    /// <summary>
    /// Static, so the count keeps rising across tests and NewPhone returns a different number on
    /// each call, even within the same tick.
    /// </summary>
    static int phones;

    /// <summary>
    /// Creates a named child under the component's GameObject through Child. Children made inactive
    /// are the ones the login code shows later.
    /// </summary>
    static GameObject Go(Component parent, string name, bool active = true) { return Child(parent.gameObject, name, active); }

    static T Add<T>(Component parent, string name, bool active = true) where T : Component { return Go(parent, name, active).AddComponent<T>(); }

    /// <summary>
    /// An input here is a sprite carrying UIInput, with a child UILabel as its label. The login
    /// code reads and writes UIInput.value, and the form checks colour that label.
    /// </summary>
    static UIInput In(Component page, string name, bool active)
    {
        var input = Add<UISprite>(page, name, active).gameObject.AddComponent<UIInput>();
        input.label = Add<UILabel>(input, "Label");
        return input;
    }

    /// <summary>Boots, then builds the Login scene as it holds its pages, popups and ScriptsManager.</summary>
    void LoginScene(bool boot = true)
    {
        if (boot) Boot.BuildScene();
        Until(() => Application.loadedLevelName == "Login");
        var root = new GameObject("UI Root").transform;
        // The root is built inactive, so every reference below is assigned before any component's
        // Awake or OnEnable runs; activating it at the end starts them all together.
        root.gameObject.SetActive(false);
        var sm = Go(root, "ScriptsManager");
        // Every page opens through the lOGIN dialog method.
        Func<string, PageAnimation> page = n => { var p = Add<PageAnimation>(root, n); p.DialogMethod = PageAnimation.OpenDialogMethod.lOGIN; return p; };
        PageAnimation login = page("LoginPage"), phone = page("InputPhonePage"), captcha = page("CaptchaPage"), pwd = page("PasswordPage"), service = page("ServicePage");
        am = sm.AddComponent<LoginAniManager>();
        lm = sm.AddComponent<LoginManager>();
        sm.AddComponent<ShareSDK>();
        back = sm.AddComponent<LoginAndroidback>();
        // The same page objects go to both LoginManager and LoginAndroidback, so the two always
        // drive one shared set of pages.
        lm.LoginAni = back.Login = login; lm.InputPhoneAni = back.InputPhone = phone; lm.CaptchaAni = back.Captcha = captcha;
        lm.PasswdAni = back.Password = pwd; lm.ServiceAni = back.Service = service;
        lm.User = In(login, "User", true);
        lm.Password = In(login, "Password", true);
        lm.InputPhonePage = am.Phone = In(phone, "Phone", false);
        lm.Captcha = In(captcha, "Captcha", false);
        am.CountDownLabel = Add<UILabel>(captcha, "CountDown", false);
        lm.SendPhoneAgainLabel = Add<UILabel>(captcha, "SendPhoneAgain", false);
        // The resend button's collider starts off; L3 waits for it to be enabled again once the
        // countdown ends.
        Add<UISprite>(captcha, "SendAgain", false).gameObject.AddComponent<BoxCollider>().enabled = false;
        lm.Passwd = In(pwd, "Passwd", false);
        lm.RePasswd = In(pwd, "RePasswd", false);
        // Submit sits under an inactive Form widget, and PromptAndDeal is its sibling under Form;
        // L4 checks that PromptAndDeal is hidden during a reset.
        var form = Add<PassWordPageManager>(Add<UIWidget>(pwd, "Form", false), "Submit");
        form.gameObject.AddComponent<UISprite>();
        form.SubmitLabel = Add<UILabel>(form, "Label");
        form.PromptAndDeal = Add<UILabel>(form.transform.parent, "PromptAndDeal").gameObject;
        Add<UILabel>(service, "Terms", false);
        am.SureAndCancelPage = Add<UIPanel>(root, "SurePage", false).gameObject;
        lm.SendPhoneLabel = Add<UILabel>(am.SureAndCancelPage.transform, "SendPhone");
        am.SendCaptchAgainPage = Add<UIPanel>(root, "SendAgainPage", false).gameObject;
        am.ShadePage = Add<UISprite>(root, "ShadePage", false).gameObject;
        am.Star = Go(root, "Star");
        am.DealPage = Add<UIPanel>(root, "DealPage", false).gameObject;
        var third = Add<UISprite>(root, "ThirdPanel");
        // 80 is the collapsed panel height; L5 expects it to grow to 238 when the third-party
        // buttons open and to return to 80 when they close.
        third.height = 80;
        var buttons = Go(third, "ThirdButtons", false).transform;
        am.ThirdPages = new[] { third.gameObject, buttons.gameObject };
        am.ThirdPageObjs = new[] { "QQ", "Sina", "WeChat" }.Select(n => Add<UISprite>(buttons, n).gameObject).ToArray();
        // Up starts active and Down inactive; L5 expects the two to swap when the third-party
        // buttons open and to swap back when they close.
        am.UpDownBtns = new[] { Add<BoxCollider>(third, "Up").gameObject, Add<BoxCollider>(third, "Down", false).gameObject };
        lm.MyQQnum = In(Add<UIPanel>(root, "QQPage"), "QQ", true);
        root.gameObject.SetActive(true);
        // One frame runs Start on the newly activated components before any test drives them.
        PlayerLoop.Frame();
    }

    /// <summary>
    /// Appends 8 digits to "137": TickCount mod 10,000,000 plus seven times the bumped counter,
    /// padded to 8 digits and cut to 8. For example, tick 12,345,678 gives 2,345,678, and on the
    /// first call adding 7 gives 2,345,685, so the phone is 13702345685.
    /// </summary>
    static string NewPhone() { return "137" + (Environment.TickCount % 10000000 + ++phones * 7).ToString("D8").Substring(0, 8); }

    /// <summary>
    /// True while a fade-out message with exactly this text is shown under dialogmanager; an Until
    /// on its negation waits for that message to go.
    /// </summary>
    static bool Faded(string msg) { return dialogmanager.Instance.GetComponentsInChildren<UILabel>().Any(l => l.text == msg && l.transform.parent.name == "FadeOutMessage"); }

    /// <summary>
    /// Takes the newest queued dialog with this name, so when a box is repeated the one on top is
    /// used.
    /// </summary>
    static Transform Box(string name) { return dialogmanager.Instance.dialogQueue.Last(d => d.go.name == name).go.transform; }

    /// <summary>
    /// Clicks a button by sending OnClick to the named child of the box, the message its button
    /// script handles.
    /// </summary>
    static void Press(string box, string button) { Box(box).Find(button).gameObject.SendMessage("OnClick"); }

    /// <summary>
    /// A page counts as shown when its first child is active.
    /// </summary>
    static bool Shown(PageAnimation page) { return page.transform.GetChild(0).gameObject.activeSelf; }

    /// <summary>
    /// Null when no auto-login user is stored; tests use this to check a failed login and a logout.
    /// </summary>
    static string StoredUser() { var m = Manager<UserDao>.Instance.GetAutoUser(); return m == null ? null : m.UserID; }

    void Login(UserMeta meta)
    {
        // Uses the phone number the server holds for this user and "secret1", the password these
        // tests log in with.
        lm.User.value = ServerState.UserById(meta.UserID).Phone;
        lm.Password.value = "secret1";
        lm.PhonePasswdLogin();
        LoggedIn(meta.UserID);
    }

    void LoggedIn(string uid)
    {
        // Checks that the login reached MainPage, stored this uid for auto-login and left the
        // server user's artist value as expected, and that the music player reached Playing with
        // no exceptions on the way.
        Until(() => Application.loadedLevelName == "MainPage");
        Assert.Equal(uid, StoredUser());
        Assert.Equal("EXO", ServerState.UserById(uid).Artist);
        Until(() => UIManager.Instance.MusicPlayerCtrl.getState() == KplayerCtrl.PlayerState.Playing);
        Assert.Empty(PlayerLoop.Exceptions);
    }

    /// <summary>The phone page up to the captcha page, as register and reset share it.</summary>
    void SendCode(string phone)
    {
        // The phone page appears through an animation, so the test waits for its input to be
        // active before typing.
        Until(() => lm.InputPhonePage.gameObject.activeSelf);
        lm.InputPhonePage.value = phone;
        back.InputPhoneSend();
        // Sending opens the confirm panel at once; confirming it requests the code, and the panel
        // is checked closed only after the captcha page and am.CanDown are up.
        Assert.True(am.SureAndCancelPage.activeSelf);
        back.SureSendCaptch();
        Until(() => lm.Captcha.gameObject.activeSelf && am.CanDown);
        Assert.False(am.SureAndCancelPage.activeSelf);
        Assert.Equal(phone, lm.SendPhoneAgainLabel.text);
    }

    void CheckCode(string phone)
    {
        // Enters the code the server generated most recently for this phone.
        lm.Captcha.value = ServerState.LastCaptcha(phone);
        back.CheckCaptch();
        Until(() => lm.Passwd.gameObject.activeSelf);
    }

    [Fact]
    public void L1_PhonePasswordLogin()
    {
        LoginScene();
        // Each bad attempt below must only flash a message: no dialog stays queued and no user is
        // stored.
        var meta = Register();
        // An empty user name is reported first, then an empty password, and a wrong password only
        // once both are filled.
        lm.PhonePasswdLogin();
        Until(() => Faded("请输入用户名"));
        lm.User.value = ServerState.UserById(meta.UserID).Phone;
        lm.PhonePasswdLogin();
        Until(() => Faded("请输入密码"));
        lm.Password.value = "wrong12";
        lm.PhonePasswdLogin();
        Until(() => Faded("密码错误"));
        Assert.Equal(0, dialogmanager.Instance.QueueCount());
        Assert.Null(StoredUser());
        Login(meta);
    }

    [Fact]
    public void L2_ThirdPartyLogin()
    {
        LoginScene();
        // With no profiles, WeChat reports a missing platform; a null Sina profile ends with no
        // dialog left after three frames; a QQ hashtable signs in and creates a server user.
        ShareSDK.Profiles.Clear();
        lm.LoginByWeChat();
        Until(() => Faded("您还没有该平台"));
        ShareSDK.Profiles[PlatformType.SinaWeibo] = null;
        lm.LoginBySina();
        PlayerLoop.Frames(3);
        Assert.Equal(0, dialogmanager.Instance.QueueCount());
        var qqId = "Q" + NewPhone();
        // The nickname arrives as escaped text, and the test expects the server user to hold it
        // decoded. qqId appears only in the avatar URL, and the server user's ThirdId is expected
        // to equal it.
        ShareSDK.Profiles[PlatformType.QQ] = new Hashtable { { "nickname", "\\u5c0f\\u660e" }, { "figureurl_qq_2", "http://q.example/qq/" + qqId + "/100" }, { "city", "" }, { "province", "" } };
        lm.LoginByQQ();
        Until(() => Application.loadedLevelName == "MainPage");
        var user = ServerState.Users.Single(u => u.ThirdId == qqId);
        Assert.Equal("小明", user.Nickname);
        LoggedIn(user.Id);
    }

    [Fact]
    public void L3_RegisterBySmsCode()
    {
        LoginScene();
        var phone = NewPhone();
        back.Reigster();
        Until(() => lm.InputPhonePage.gameObject.activeSelf);
        // Sending with an empty phone only flashes a prompt; confirming with a phone that is
        // already registered is refused before the real phone is sent.
        back.InputPhoneSend();
        Until(() => Faded("请输入手机号码"));
        lm.InputPhonePage.value = ServerState.UserById(Register().UserID).Phone;
        back.SureSendCaptch();
        Until(() => Faded("该手机号已注册"));
        SendCode(phone);
        // Fifteen frames of 0.1 s advance 1.5 s of game time before the countdown label is read.
        PlayerLoop.Frames(15, 0.1f);
        Assert.Equal("58秒", am.CountDownLabel.text);
        var sendAgain = GameObject.Find("SendAgain").GetComponent<BoxCollider>();
        // RunUntil reports whether the collider was enabled within 70 frames of 0.5 s each, that
        // is 35 s more, and once it is, the countdown label is empty.
        Assert.True(PlayerLoop.RunUntil(() => sendAgain.enabled, 70, 0.5f));
        Assert.Equal("", am.CountDownLabel.text);
        // The old code is removed under the ServerState lock, so LastCaptcha stays null until the
        // resend really produces a new code.
        lock (ServerState) ServerState.Captchas.Remove(phone);
        back.SendCaptchAgain(am.SendCaptchAgainPage);
        back.SureSendCaptchAgain();
        // Confirming the resend closes its panel and disables the button again in the same call.
        Assert.False(am.SendCaptchAgainPage.activeSelf || sendAgain.enabled);
        Until(() => ServerState.LastCaptcha(phone) != null && dialogmanager.Instance.QueueCount() == 0);
        // A wrong code is refused before the real one is checked.
        lm.Captcha.value = "x";
        back.CheckCaptch();
        Until(() => Faded("验证码错误"));
        CheckCode(phone);
        // On the register path the submit button reads differently from the reset path in L4.
        Assert.Equal("注 册", lm.PasswdAni.GetComponentInChildren<PassWordPageManager>().SubmitLabel.text);
        lm.Passwd.value = "secret9";
        lm.RePasswd.value = "secret8";
        back.CheckPassword();
        Until(() => Faded("两次密码不一致"));
        // The mismatch is reported before the length check. Three characters is under the 6 to 20
        // range, and waiting for that message to fade makes sure the next check shows a new one.
        lm.Passwd.value = lm.RePasswd.value = "abc";
        back.CheckPassword();
        Until(() => Faded("密码应在6-20位"));
        Until(() => !Faded("密码应在6-20位"));
        // This is 27 characters, over the 20 limit.
        lm.Passwd.value = lm.RePasswd.value = "secret9secret9secret9secret";
        back.CheckPassword();
        Until(() => Faded("密码应在6-20位"));
        // No user exists until a valid password is submitted.
        Assert.Null(ServerState.UserByPhone(phone));
        lm.Passwd.value = lm.RePasswd.value = "secret9";
        back.CheckPassword();
        Until(() => ServerState.UserByPhone(phone) != null);
        Assert.Equal("secret9", ServerState.UserByPhone(phone).Pwd);
        LoggedIn(ServerState.UserByPhone(phone).Id);
    }

    [Fact]
    public void L4_ResetPassword()
    {
        LoginScene();
        var meta = Register();
        var phone = ServerState.UserById(meta.UserID).Phone;
        // A reset goes through the same phone and captcha pages as registration, but for a phone
        // that already has a user.
        back.BackPassword();
        SendCode(phone);
        CheckCode(phone);
        Assert.Equal("确 认", lm.PasswdAni.GetComponentInChildren<PassWordPageManager>().SubmitLabel.text);
        // Unlike registration, a reset hides the terms prompt beside the submit button.
        Assert.False(lm.PasswdAni.GetComponentInChildren<PassWordPageManager>().PromptAndDeal.activeSelf);
        // This is 24 characters, over 20; it is refused with a message only, and no dialog is
        // queued.
        lm.Passwd.value = lm.RePasswd.value = "newpass2newpass2newpass2";
        back.CheckPassword();
        Until(() => Faded("密码应在6-20位"));
        Assert.Equal(0, dialogmanager.Instance.QueueCount());
        lm.Passwd.value = lm.RePasswd.value = "newpass2";
        back.CheckPassword();
        // A successful reset stores the new password and goes straight on to the logged-in checks.
        Until(() => Faded("重置密码成功！"));
        Assert.Equal("newpass2", ServerState.UserById(meta.UserID).Pwd);
        LoggedIn(meta.UserID);
    }

    [Fact]
    public void L5_PagesAndPanels()
    {
        LoginScene();
        // A typed user name is cleared when the page switches to registration.
        lm.User.value = "13700000000";
        back.Reigster();
        Until(() => Shown(lm.InputPhoneAni) && am.ShadePage.activeSelf && !Shown(lm.LoginAni));
        Until(() => lm.User.value == "");
        // The star moves to y = -500 while the register page is up and returns to 0 after going
        // back.
        Until(() => am.Star.transform.localPosition.y == -500);
        back.InputPhoneBack();
        // The first child's tween has ended while the second's still runs: anchors stay held.
        Until(() => { var t = lm.User.GetComponent<TweenPosition>(); return t && !t.enabled; });
        // OnStart updates anchors only once, so the second input's anchors stay held while its
        // tween is still running.
        Assert.Equal(UIRect.AnchorUpdate.OnStart, lm.Password.GetComponent<UISprite>().updateAnchors);
        Until(() => Shown(lm.LoginAni) && !Shown(lm.InputPhoneAni) && !am.ShadePage.activeSelf && am.Star.transform.localPosition.y == 0);
        var panel = am.ThirdPages[0].GetComponent<UIWidget>();
        // The buttons show at once, then the panel grows to 238 and Up and Down swap;
        // HideThirdPage reverses this back to 80.
        am.OpenThirdPage();
        Assert.True(am.ThirdPages[1].activeSelf);
        Until(() => am.UpDownBtns[1].activeSelf && !am.UpDownBtns[0].activeSelf && panel.height == 238);
        am.HideThirdPage();
        Until(() => am.UpDownBtns[0].activeSelf && !am.ThirdPages[1].activeSelf && panel.height == 80);
        // LoginHide and Login switch pages directly; the back handler's NoCaptcha,
        // ServicePageBack, ShowDealPage and DealBack are then each checked to show and hide the
        // right page.
        lm.LoginAni.LoginHide();
        lm.CaptchaAni.Login();
        Until(() => Shown(lm.CaptchaAni) && !Shown(lm.LoginAni));
        back.NoCaptcha();
        Until(() => Shown(lm.ServiceAni));
        back.ServicePageBack();
        Until(() => Shown(lm.CaptchaAni) && !Shown(lm.ServiceAni));
        lm.CaptchaAni.LoginHide();
        lm.PasswdAni.Login();
        Until(() => Shown(lm.PasswdAni) && !Shown(lm.CaptchaAni));
        back.ShowDealPage();
        // ShowDealPage acts in the same call, showing the deal page and hiding the password page
        // without waiting a frame.
        Assert.True(am.DealPage.activeSelf && !Shown(lm.PasswdAni));
        back.DealBack();
        Until(() => Shown(lm.PasswdAni) && !am.DealPage.activeSelf);
        // Back before the shade's delayed show: it never shows.
        back.Reigster();
        back.InputPhoneBack();
        // RunUntil returning false means the shade never showed during the run.
        Assert.False(PlayerLoop.RunUntil(() => am.ShadePage.activeSelf, 2));
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void L6_CommitQQ()
    {
        LoginScene();
        // An empty QQ number is refused. A filled one is cleared from the input at once and later
        // recorded on the server.
        back.CommitQQ();
        Until(() => Faded("QQ号不能为空"));
        lm.MyQQnum.value = "12345678";
        back.CommitQQ();
        Assert.Equal("", lm.MyQQnum.value);
        Until(() => Faded("您已提交，请等待我们的客服联系您"));
        Assert.Contains("12345678", ServerState.QQs);
    }

    [Fact]
    public void L7_LogoutThenLoginSurvivesRelaunch()
    {
        LoginScene();
        var meta = Register();
        Login(meta);
        // An ItemClick object named "login" opens the logout confirmation checked below.
        new GameObject("login").AddComponent<ItemClick>().SendMessage("OnClick");
        Assert.Equal("确定登出账号？", Box("CommonBox").Find("Message").GetComponent<UILabel>().text);
        Press("CommonBox", "BtnOk");
        Until(() => Application.loadedLevelName == "Login");
        Assert.Null(StoredUser());
        // boot is false because logout has already returned the app to Login, so only the scene's
        // UI is rebuilt.
        LoginScene(false);
        Login(meta);
        // With a user stored, the relaunch goes to MainPage without passing through the login
        // page.
        Relaunch();
        Until(() => Application.loadedLevelName == "MainPage");
        var logout = new GameObject("Logout").AddComponent<LoginOut>();
        logout.SendMessage("OnClick");
        logout.SendMessage("OnClick"); // a double tap: the second finds no stored user
        Until(() => Application.loadedLevelName == "Login");
        Assert.Empty(PlayerLoop.Exceptions);
        // After the logout, the relaunch stays on Login and no user is stored.
        Relaunch();
        Until(() => Application.loadedLevelName == "Login");
        Assert.Null(StoredUser());
    }

    [Fact]
    public void L8_FormChecks()
    {
        var root = new GameObject("Form");
        // Each field is a new input under root holding the given value. red tests whether a form
        // marked that field invalid by colouring its label.
        Func<string, Transform> field = v => { var i = In(root.transform, "f", true); i.value = v; return i.transform; };
        Func<Transform, bool> red = t => t.GetComponent<UIInput>().label.color == Color.red;
        // With both fields bad the phone is not marked, but once the password is valid the bad
        // phone turns red, so the test expects the phone to be marked only after the password
        // passes.
        var login = new UserLoginInputForm { Phone = field("12345"), Password = field("abc") };
        Assert.False(login.IsInputValid() || red(login.Phone));
        login.Password = field("secret1");
        Assert.False(login.IsInputValid());
        Assert.True(red(login.Phone));
        // The phone is empty but not marked, while the one-character nickname and the code are
        // both marked.
        var reg = new UserRegisterInputForm { NickName = field("x"), Phone = field(""), Password = field("secret1"), RepeatPassword = field("secret1"), Captch = field("9") };
        Assert.False(reg.IsInputValid() || red(reg.Phone));
        Assert.True(red(reg.NickName) && red(reg.Captch));
        reg = new UserRegisterInputForm { NickName = field("小明"), Phone = field("13412345678"), Password = field("secret1"), RepeatPassword = field("secret1"), Captch = field("1") };
        Assert.True(reg.IsInputValid());
        // The reset form refuses a 17-character password.
        Assert.False(new ResetPwdInputForm { Password = field("12345678901234567"), RepeatPassword = field("12345678901234567") }.IsInputValid());
        Assert.True(new UserExistsInputForm { Phone = field("18912345678") }.IsInputValid());
        // SetBtnEnabled with false leaves the UIButton in its Disabled state.
        UIUtils.SetBtnEnabled(root.AddComponent<UIButton>().transform, false);
        Assert.Equal(UIButtonColor.State.Disabled, root.GetComponent<UIButton>().state);
    }

    [Fact]
    public void B5_BackKeyPopsNewestThenAsksToQuit()
    {
        Boot.BuildScene();
        // Adding a new key returns true and adding a repeated key returns false. RemoveBackEvt on
        // "a" returns false here, and "a" stays registered, as the later OnBackEvt call shows.
        var backs = Manager<AndroidBack>.Instance;
        var got = new List<string>();
        Action<object[]> evt = o => got.Add(string.Join(",", o));
        Assert.True(backs.AddBackEvt("a", evt, 1));
        Assert.True(backs.AddBackEvt("b", evt, 2, 3));
        Assert.False(backs.AddBackEvt("a", evt));
        Assert.False(backs.RemoveBackEvt("a"));
        // Escape runs only the newest event, b, whose values the handler joins as "b,2,3".
        Input.SetKeyDown(KeyCode.Escape);
        PlayerLoop.Frame();
        Assert.Equal(new[] { "b,2,3" }, got);
        // Calling OnBackEvt directly runs the remaining event, a, with the passed value among its
        // arguments.
        backs.OnBackEvt("x");
        Assert.Equal("a,x", got[1]);
        // With no events left, Escape opens the quit confirmation, and its OK quits without
        // running any further event.
        Input.SetKeyDown(KeyCode.Escape);
        PlayerLoop.Frame();
        Assert.Equal("是否退出饭米粒", Box("CommonBox").Find("Message").GetComponent<UILabel>().text);
        Assert.Equal("退出", Box("CommonBox").Find("BtnOk/Label").GetComponent<UILabel>().text);
        Press("CommonBox", "BtnOk");
        Assert.True(Application.isQuitting);
        Assert.Equal(2, got.Count);
    }

    [Fact]
    public void B6_Dialogs()
    {
        Launch();
        var d = dialogmanager.Instance;
        string timedOut = null;
        // The loading box times out on its own, passes its key to the callback and leaves the
        // queue.
        d.OpenLoading(1, "spin", k => timedOut = k);
        Assert.NotNull(Box("Loading").Find("Spinner"));
        Until(() => timedOut == "spin");
        Assert.Equal(0, d.QueueCount());

        string pressed = null;
        // Cancel and OK each run their own callback and close the box, so the queue is empty after
        // both.
        d.OpenCommonBox("msg", () => pressed = "cancel", () => pressed = "ok", "no", "yes", true, false, null);
        Press("CommonBox", "BtnCancel");
        Assert.Equal("cancel", pressed);
        d.OpenCommonBox("msg", null, () => pressed = "ok");
        Press("CommonBox", "BtnOk");
        Assert.Equal("ok", pressed);
        Assert.Equal(0, d.QueueCount());

        // A fade-out message shows at once without entering the queue and is gone within the Until
        // limit of 2.
        d.PopupFadeOutMessage("hello", 0, 1f);
        Assert.True(Faded("hello") && d.QueueCount() == 0);
        Until(() => !Faded("hello"), 2);

        // The typed value reaches the OK callback, which closes the dialog itself.
        d.PopupInputBox("T", "H", "N", "c", "o", null, v => { pressed = v; d.CloseDialog(); }, true);
        Box("InputBox").Find("Input").GetComponent<UIInput>().value = "typed";
        Press("InputBox", "BtnOk");
        Assert.Equal("typed", pressed);
        Assert.Equal(0, d.QueueCount());

        var prefab = Resources.NewPrefab("Prefabs/Test/Box");
        prefab.AddComponent<UIPanel>();
        // The later dialog gets the higher panel depth. Closing "a" by key leaves b as the only
        // queued dialog, and a close with no key then closes b.
        var a = d.OpenDialog(prefab, true, 8, "a");
        var b = d.OpenDialog("Prefabs/Test/Box");
        Assert.True(b.GetComponent<UIPanel>().depth > a.GetComponent<UIPanel>().depth);
        d.CloseDialog("a", false);
        Assert.Same(b, d.dialogQueue.Single().go);
        d.CloseDialog(false);
        Assert.Equal(0, d.QueueCount());
        Assert.Empty(PlayerLoop.Exceptions);
    }
}
