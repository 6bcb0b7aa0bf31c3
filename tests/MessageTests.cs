/*
 * End-to-end tests for chat messages, the chat bubble and the confession widgets, run against a
 * scene and a simulated server through the SceneTest base. Messages go out and come back through
 * the MessageHttpComp manager. The author of each message is whichever user SignInAs last wrote
 * into UserDao, so the order of SignInAs and Send calls decides who sent what. The bubble test
 * builds the TalkDialog prefab and its profile panel in code, then checks text, board size,
 * profile opening and the timed removal. The last test checks the typing animation and how the
 * word-count, enter and height-limit listeners resize their rects.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MessageTests : SceneTest
{
    /// <summary>
    /// Adds a new child with the given name under parent and attaches a component of type T to it,
    /// returning that component.
    /// </summary>
    static T Add<T>(GameObject parent, string name) where T : Component { return Child(parent, name).AddComponent<T>(); }

    /// <summary>
    /// Stores the user's id and token in the local user table. The test relies on every later
    /// message call using the user stored last.
    /// </summary>
    static void SignInAs(UserMeta m) { Manager<UserDao>.Instance.InsertUserMeta(m.UserID, m.UserToken); }

    /// <summary>
    /// With no failure callback, any failure fails the test and the method blocks until the success
    /// callback reports true. When a callback is given, it returns at once and the caller waits on
    /// its own condition, as the bad-token step does.
    /// </summary>
    static void Send(string target, string content, Action<string> fa = null)
    {
        bool done = false;
        // Sending and fetching both pass "hut" as the target type, and C1 checks that it comes
        // back as TargetType.
        Manager<MessageHttpComp>.Instance.SendMessages(target, "hut", content, ok => done = ok, fa ?? Assert.Fail);
        if (fa == null) Until(() => done);
    }

    /// <summary>
    /// Blocks until the server answers; any failure callback fails the test, so the returned value
    /// is never null.
    /// </summary>
    static GetMessage Fetch(string target)
    {
        GetMessage got = null;
        Manager<MessageHttpComp>.Instance.FetchMessage(target, "hut", r => got = r, Assert.Fail);
        Until(() => got != null);
        return got;
    }

    [Fact]
    public void C1_TwoUsersMessagesToOneTargetComeBackInOrder_ABadTokenIsRefused()
    {
        Launch();
        UserMeta a = Register(), b = Register();
        // A target built from the tick count keeps messages from earlier runs out of this
        // conversation.
        string target = "h" + Environment.TickCount;
        // Clearing the recorded analytics events first means the count below sees only these two
        // sends.
        Umeng.Analytics.Events.Clear();
        SignInAs(a);
        Send(target, "第一条");
        SignInAs(b);
        Send(target, "第二条");
        // Each successful send records one click event, so two sends must give exactly 2.
        Assert.Equal(2, Umeng.Analytics.Events.Count(e => e == "Event ConfessionBtnClick"));

        var got = Fetch(target);
        Assert.Equal(new[] { target, "hut" }, new[] { got.TargetId, got.TargetType });
        // Messages come back in send order, each carrying its author's id and that author's
        // current nickname from the server.
        Assert.Equal(new[] { "第一条", "第二条" }, got.Messages.MessageS.Select(m => m.MessageContent));
        Assert.Equal(new[] { a.UserID, b.UserID }, got.Messages.MessageS.Select(m => m.UserInfo.UserId));
        Assert.Equal(ServerState.UserById(a.UserID).Nickname, got.Messages.MessageS[0].UserInfo.Nickname);
        // An unused target yields an empty list rather than a failure.
        Assert.Empty(Fetch(target + "x").Messages.MessageS);

        // Clearing b's tokens on the server invalidates the token still stored locally, so this
        // send is refused with the server's message.
        ServerState.UserById(b.UserID).Tokens.Clear();
        string error = null;
        Send(target, "第三条", e => error = e);
        Until(() => error != null);
        Assert.Equal("token无效，请重新登录", error);
        // The refused message was never stored, so a still sees only two.
        SignInAs(a);
        Assert.Equal(2, Fetch(target).Messages.MessageS.Count);
    }

    /// <summary>The chat bubble prefab: coloured background, board, text, avatar and nickname; the profile panel it opens.</summary>
    static GameObject BubblePrefab()
    {
        // Each widget sits on its own named child and is then wired into the matching TalkDialog
        // field. The profile panel is registered as a prefab of its own so the bubble can open it.
        var prefab = Resources.NewPrefab("UI/TalkDialog");
        var bg = Add<UISprite>(prefab, "Bg");
        var board = Add<UISprite>(prefab, "Board");
        var text = Add<UILabel>(prefab, "Text");
        // ResizeFreely lets the label grow with its text, which the board-size checks in C2 depend
        // on.
        text.overflowMethod = UILabel.Overflow.ResizeFreely;
        var head = Add<UITexture>(prefab, "Head");
        var nick = Add<UILabel>(prefab, "Nickname");
        var panel = Resources.NewPrefab("UI/PersonalInfo");
        panel.AddComponent<UIPanel>();
        Add<PersonalInfoManager>(panel, "ScriptsManager");
        var ani = Add<PersonalInfoAniManager>(panel, "Info");
        ani.NicknameLabel = Add<UILabel>(ani.gameObject, "Nickname");
        ani.NicknameInput = Add<UIInput>(ani.gameObject, "NicknameInput");
        ani.SignLabel = Add<UILabel>(ani.gameObject, "Sign");
        ani.SignInput = Add<UIInput>(ani.gameObject, "SignInput");
        ani.Star = Add<UISprite>(ani.gameObject, "Star");
        ani.Call = Add<UILabel>(ani.gameObject, "Call");
        ani.StarGrid = Add<UIGrid>(ani.StarSelect = Add<Transform>(ani.gameObject, "StarSelect").gameObject, "Grid");
        ani.CallGrid = Add<UIGrid>(ani.CallsSelect = Add<Transform>(ani.gameObject, "CallsSelect").gameObject, "Grid");
        // The editor inputs and both pickers start hidden.
        foreach (var go in new[] { ani.NicknameInput.gameObject, ani.SignInput.gameObject, ani.StarSelect, ani.CallsSelect }) go.SetActive(false);
        var t = prefab.AddComponent<TalkDialog>();
        // With this cap on text width, the 100-character case in C2 expects a board 650 wide.
        t.maxwith = 600;
        t.bg = bg.gameObject;
        t.board = board;
        t.text = text;
        t.Headtex = head;
        t.Nickname = nick;
        t.PersonalInfoPanel = panel;
        return prefab;
    }

    [Fact]
    public void C2_BubblesShowALabelOrAMessage_SizeTheirBoard_OpenTheProfile_AndFadeAway()
    {
        Launch();
        var other = Register();
        var me = Register();
        // Writes an image into the simulated server's img folder so the other user's avatar URL
        // resolves to a real file.
        Directory.CreateDirectory(Path.Combine(ServerState.DataDir, "img"));
        File.WriteAllBytes(Path.Combine(ServerState.DataDir, "img", "c2.png"), Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAMAAAACCAIAAAASFvFNAAAAEElEQVR42mP4z8AAQQxwFgBB0gX7b/EWxwAAAABJRU5ErkJggg=="));
        ServerState.UserById(other.UserID).Avatar = "http://resource.service.example:8084/img/c2.png";
        SignInAs(other);
        string target = "h" + Environment.TickCount;
        Send(target, "你好");
        SignInAs(me);
        // Relaunching with me stored lets the auto-login reach MainPage as me.
        Relaunch();
        Until(() => Application.loadedLevelName == "MainPage");
        var msg = Fetch(target).Messages.MessageS[0];
        // The header is built inactive and activated only after its fields are set, so its
        // components see them when enabled; one frame then runs it.
        var header = new GameObject("PersonalInfo");
        header.SetActive(false);
        header.AddComponent<UITexture>();
        var h = header.AddComponent<OpenPersonalInfo>();
        h.Nickname = Add<UILabel>(header, "Nickname");
        h.Call = Add<UILabel>(header, "Call");
        h.Horoscope = Add<UISprite>(header, "Horoscope");
        header.SetActive(true);
        PlayerLoop.Frame();

        var prefab = BubblePrefab();
        var chat = new GameObject("Chat");
        var mine = NGUITools.AddChild(chat, prefab).GetComponent<TalkDialog>();
        mine.InitInfo("欢迎来到小屋");
        var his = NGUITools.AddChild(chat, prefab).GetComponent<TalkDialog>();
        his.InitInfo(null, msg);
        // The label bubble gets Identid 1 and no uid; the message bubble gets Identid 2 and its
        // author's id.
        Assert.Equal(new object[] { 1, "欢迎来到小屋", null }, new object[] { mine.Identid, mine.text.text, mine.uid });
        Assert.Equal(new object[] { 2, "你好", other.UserID }, new object[] { his.Identid, his.text.text, his.uid });
        Until(() => mine.Nickname.text == ServerState.UserById(me.UserID).Nickname && his.Headtex.mainTexture != null);
        Assert.Equal(ServerState.UserById(other.UserID).Nickname, his.Nickname.text);
        // For this short message the board is expected at 66 by 56.
        Assert.Equal(new Vector2(16 + 50, 16 + 40), new Vector2(his.board.width, his.board.height));

        // A hundred characters exceed the width cap: the board stops at 650 wide and grows from 56
        // to 72 high.
        his.text.text = new string('字', 100);
        PlayerLoop.Frame();
        Assert.Equal(new Vector2(650, 72), new Vector2(his.board.width, his.board.height));

        // Opening my bubble shows my nickname. Opening his opens another panel, so the wait checks
        // all panels for his nickname.
        mine.Openuserinfo();
        var ani = dialogmanager.Instance.GetComponentInChildren<PersonalInfoAniManager>();
        Until(() => ani.NicknameLabel.text == ServerState.UserById(me.UserID).Nickname);
        his.Openuserinfo();
        Until(() => dialogmanager.Instance.GetComponentsInChildren<PersonalInfoAniManager>().Any(p => p.NicknameLabel.text == ServerState.UserById(other.UserID).Nickname));

        // Moving the bubble to y 501 removes it within two frames; Assert.False relies on the
        // destroyed-object check for Unity objects.
        his.transform.localPosition = new Vector3(0, 501, 0);
        PlayerLoop.Frames(2);
        Assert.False(his);
        var fresh = NGUITools.AddChild(chat, prefab).GetComponent<TalkDialog>();
        fresh.InitInfo(null, msg);
        // A bubble left alone removes itself after about 8 seconds, measured here from InitInfo.
        float start = Time.time;
        Until(() => !fresh);
        Assert.InRange(Time.time - start, 8f, 8.2f);
        // By then the label bubble is gone too, leaving the chat object with no children.
        Assert.True(mine == null && chat.transform.childCount == 0);
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void C2_ConfessionWidgetsTypeTheirTextAndSizeTheirRects()
    {
        // The shower stays inactive until its Text is set, so typing starts from the full string.
        var shower = new GameObject("Shower");
        shower.SetActive(false);
        var shown = shower.AddComponent<Text>();
        shower.AddComponent<ConfessionTextShower>().Text = "我喜欢你";
        shower.SetActive(true);
        PlayerLoop.Frame();
        // One frame shows only the first character. All four appear after about 0.9 s.
        Assert.Equal("我", shown.text);
        float start = Time.time;
        Until(() => shown.text == "我喜欢你");
        Assert.InRange(Time.time - start, 0.85f, 0.95f);

        var words = new GameObject("Words");
        var rect = words.AddComponent<RectTransform>();
        var count = words.AddComponent<WordCountListener>();
        count.Text = shown;
        // Sets the text and the shower mode, runs one frame, then reads the width the listener
        // gave the rect.
        Func<string, bool, float> width = (s, isShower) =>
        {
            shown.text = s;
            count.IsShower = isShower;
            PlayerLoop.Frame();
            return rect.sizeDelta.x;
        };
        // Traced: empty text gives 350, or 0 in shower mode; "ab" gives 150; five letters in
        // shower mode give 250; 17 letters give 800.
        Assert.Equal(new[] { 350f, 0f, 150f, 250f, 800f }, new[] { width("", false), width("", true), width("ab", false), width("abcde", true), width(new string('a', 17), false) });

        var input = new GameObject("Input");
        var inputRect = input.AddComponent<RectTransform>();
        var field = input.AddComponent<InputField>();
        input.AddComponent<DialogHeightLimitor>();
        var enter = input.AddComponent<EnterListener>();
        Func<string, float> height = s => { field.text = s; enter.CheckEnter(); return inputRect.sizeDelta.y; };
        Assert.Equal(new[] { 50f, 150f, 350f }, new[] { height("a"), height("a\nb\nc"), height(new string('\n', 9)) });
        // After one frame DialogHeightLimitor clamps a height of 600 down to 450 and leaves the
        // width alone.
        inputRect.sizeDelta = new Vector2(10, 600);
        PlayerLoop.Frame();
        Assert.Equal(new Vector2(10, 450), inputRect.sizeDelta);

        var wrap = new GameObject("Form").AddComponent<InputWrapLineControl>();
        var inputs = Enumerable.Range(0, 3).Select(i => Add<UIInput>(wrap.gameObject, "Input" + i)).ToList();
        wrap.Inputs = inputs.Take(2).ToList();
        // An event from the first listed input selects the next one.
        wrap.OnDilogEvt(inputs[0]);
        Assert.True(inputs[1].isSelected);
        // From the last listed input, or from one not in the list, the selection stays on
        // inputs[1].
        wrap.OnDilogEvt(inputs[1]);
        wrap.OnDilogEvt(inputs[2]);
        Assert.True(inputs[1].isSelected);
    }
}
