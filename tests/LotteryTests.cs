/*
 * Builds a hut UI holding an inactive lottery dialog template, as the prefab holds it, and drives
 * the lottery through LotteryUIController, LotteryController and the dialogs they open, against a
 * server draw whose status and per-user entry each test sets. Build must run before Open, because
 * it signs in, sets the hut id and the server draw, and fills the template and mesBtn fields. The
 * L property reads LotteryUIController.Instance, which the tests use after the dialog is open.
 * Dispose puts back the two GlobalConst values the tests change. The last tests check the ticker,
 * the call button, the artist calls and the paths through ShowLottery.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Server;
using UnityEngine;
using Xunit;

/// <summary>T1-T7: the lottery dialog in the hut; the artist public calls.</summary>
public class LotteryTests : SceneTest
{
    UserMeta me;
    LotteryUIController template;
    GameObject mesBtn;

    /// <summary>
    /// GlobalConst values are static and outlive the test, so both are restored before the base
    /// cleanup: the hut id Build sets and the rules flag T7 clears.
    /// </summary>
    public override void Dispose()
    {
        GlobalConst.HouseID = "";
        GlobalConst.RoleBeforeJoinedFlag = true;
        base.Dispose();
    }

    static T Add<T>(GameObject parent, string name, bool active = true) where T : Component { return Child(parent, name, active).AddComponent<T>(); }
    /// <summary>
    /// Disables a tween or other behaviour so that it waits until the code under test enables it.
    /// </summary>
    static T Off<T>(T t) where T : Behaviour { t.enabled = false; return t; }

    /// <summary>
    /// A label that also serves as an input's display, with a collider; callers set its text
    /// through the UIInput.
    /// </summary>
    static UILabel Input(GameObject parent, string name)
    {
        var l = Add<UILabel>(parent, name);
        l.gameObject.AddComponent<UIInput>().label = l;
        l.gameObject.AddComponent<BoxCollider>();
        return l;
    }

    /// <summary>
    /// Names of the queued dialogs, oldest first. Clones keep the "(Clone)" suffix, which the
    /// assertions depend on.
    /// </summary>
    static string[] Queue() { return dialogmanager.Instance.dialogQueue.Select(d => d.go.name).ToArray(); }
    static GameObject Top() { return dialogmanager.Instance.dialogQueue.Last().go; }
    /// <summary>
    /// Text of the last fade-out message under dialogmanager, or null when none is shown.
    /// </summary>
    static string Faded() { var m = dialogmanager.Instance.GetComponentsInChildren<UILabel>().LastOrDefault(l => l.transform.parent.name == "FadeOutMessage"); return m ? m.text : null; }
    /// <summary>
    /// Text of an open CommonBox's message, or null when no CommonBox is open.
    /// </summary>
    static string Box() { var m = dialogmanager.Instance.transform.Find("CommonBox/Message"); return m ? m.GetComponent<UILabel>().text : null; }
    static LotteryUIController L { get { return LotteryUIController.Instance; } }
    /// <summary>
    /// The server-side entry for a user; Build and the tests write to it before the dialog reads
    /// it.
    /// </summary>
    static LotteryEntry Entry(string id) { return ServerState.Lottery.Of(id); }
    static void CloseRules() { Top().GetComponent<LotteryRoleUIComponent>().CloseRole_v(); }
    /// <summary>Which of the card menu, the box and the empty-card mark show.</summary>
    static string Shown() { return string.Join(" ", new[] { L.Mp, L.LotteryBox, L.NOcard }.Where(g => g.activeSelf).Select(g => g.name)); }

    void SignIn()
    {
        Launch();
        me = StoreUser();
        // Gives the signed-in server user an artist value before any lottery call is made.
        ServerState.UserById(me.UserID).Artist = "EXO";
    }

    /// <summary>Signed in, in hut "1" whose UI holds the lottery dialog inactive, as the prefab holds it; the draw in
    /// the given status and the user's entry on the server.</summary>
    void Build(int status, bool joined = false, int boards = 0, int pushed = 0)
    {
        SignIn();
        // In these tests status 1 is a running draw, 0 an ended draw and -1 a draw that has not
        // started.
        ServerState.Lottery = new Server.Lottery { Status = status };
        var e = Entry(me.UserID);
        e.Joined = joined; e.Boards = boards; e.Pushed = pushed;
        // The hut id "1" is set before the UI starts, and Dispose resets it.
        GlobalConst.HouseID = "1";
        // Built inactive like LoginScene's root, so every field below is wired before any
        // component starts.
        var ui = Child(null, "HutUI", false);
        ui.AddComponent<HutManager>().ShowMesBtn = mesBtn = Child(ui, "ShowMesBtn");

        var lot = Child(ui, "Lottery", false);
        lot.AddComponent<UIPanel>();
        lot.AddComponent<AudioSource>();
        lot.AddComponent<LotteryController>();
        var c = template = lot.AddComponent<LotteryUIController>();
        // The card sequence lasts 1.1 s; T5 waits for its sprite to hide once it ends.
        c.mpSquenceDuration = 1.1f;
        c.mpSquenceSprite = Add<UISprite>(lot, "MpSequence", false);
        c.mpSquenceSprite.gameObject.AddComponent<AudioSource>();
        c.Mp = Child(lot, "Mp", false);
        c.LotteryBox = Child(lot, "Box", false);
        c.LotteryBox_brimenix = Child(lot, "BoxOpen", false);
        c.MpCount = Add<UILabel>(Child(lot, "Count", false), "MpCount");
        // The count's scale tween starts disabled; T5 checks that pushing a card enables it.
        Off(c.MpCount.gameObject.AddComponent<TweenScale>());
        c.NOcard = Child(lot, "NOcard", false);
        var view = Add<UIPanel>(lot, "Announce");
        c.AnnounceComponent = view.gameObject.AddComponent<ScrollingDisplayComponent>();
        c.AnnounceComponent.targetView = view;
        c.AnnounceComponent.contentLabel = Add<UILabel>(view.gameObject, "Text");

        var role = c.RoleUI = Child(lot, "Role", false);
        role.AddComponent<UIPanel>();
        role.AddComponent<PageAnimation>();
        var r = role.AddComponent<LotteryRoleUIComponent>();
        var join = r.JoinedUI = Child(lot, "Join", false);
        join.AddComponent<UIPanel>();
        var j = c.JointedUI = join.AddComponent<LotteryJoinedUIComponent>();
        j.UserNameLabel = Input(join, "Name");
        j.UserMobileLabel = Input(join, "Mobile");
        j.RoleGo = role;

        c.CodeObj = Child(lot, "Code", false);
        c.CodeObj.AddComponent<UIPanel>();
        var code = c.CodeObj.AddComponent<LotteryUIInvitationcode>();
        code.normallabel = Add<UILabel>(c.CodeObj, "Normal");
        code.mynumber = Add<UILabel>(code.my = Child(c.CodeObj, "My"), "Number");
        code.inputvalue = Input(code.other = Child(c.CodeObj, "Other"), "Input").GetComponent<UIInput>();

        var res = Child(lot, "Result");
        // The result panel starts at scale zero with a disabled 0.3 s tween from zero; T4 expects
        // it to reach scale one when the results show.
        res.transform.localScale = Vector3.zero;
        var rc = c.ResultUIComponent = res.AddComponent<LotteryResultUIComponent>();
        var ts = Off(res.AddComponent<TweenScale>());
        ts.from = Vector3.zero;
        ts.duration = 0.3f;
        rc.ResultTitle = Add<UILabel>(res, "Title");
        rc.ResultRoot = Add<UIGrid>(Add<UIPanel>(res, "Clip").gameObject, "Grid");
        // The row template is a registered prefab rather than a scene object; each tier's rows are
        // expected under ResultRoot.
        var item = Resources.NewPrefab("Lottery/ResultItem");
        var li = rc.ResultItem = item.AddComponent<LotteryResultItem>();
        li.Bg = Add<UISprite>(item, "Bg");
        li.Bg.gameObject.AddComponent<HSY_Color>();
        li.avatar = Add<UITexture>(item, "Avatar");
        li.Name = Add<UILabel>(item, "Name");
        li.Mobile = Add<UILabel>(item, "Mobile");

        // Activating the hut UI lets HutManager and the dialog template start, and one frame runs
        // their Start.
        ui.SetActive(true);
        PlayerLoop.Frame();
    }

    /// <summary>The hut's lottery button; waits until the loading spinner is gone.</summary>
    void Open()
    {
        // The button queues a loading spinner while the server answers; once it has left, the
        // answer has been handled.
        template.Lottery();
        Until(() => !Queue().Contains("Loading"));
    }

    static Server.User Winner(string name, string mobile)
    {
        // A new id is one more than the largest numeric id on the server, so ids 1 to 5 give "6";
        // every existing id must parse as an int. The winner is entered as joined, with the given
        // name and mobile.
        var u = new Server.User { Id = (ServerState.Users.Max(x => int.Parse(x.Id)) + 1).ToString(), Nickname = name, Avatar = "http://resource.service.example:8084/img/w.png" };
        ServerState.Users.Add(u);
        var e = Entry(u.Id);
        e.Joined = true; e.Name = name; e.Mobile = mobile;
        return u;
    }

    /// <summary>
    /// Reads the private EnablNextResult flag by reflection; the tests wait for it before the next
    /// ShowNextResult counts.
    /// </summary>
    static bool Ready() { return (bool)typeof(LotteryUIController).GetField("EnablNextResult", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(L); }

    static LotteryResultItem[] Rows() { return L.ResultUIComponent.ResultRoot.GetComponentsInChildren<LotteryResultItem>(); }

    [Fact]
    public void T1_OpenLottery_NotJoinedGetsTheRulesThenTheJoinForm_IgnoredWhileADialogIsOpen()
    {
        Build(1);
        Open();
        Assert.False(mesBtn.activeSelf);
        // When the user has not joined, the rules open over the lottery, and a second press while
        // a dialog is open adds nothing. Closing the rules puts the join form in their place.
        Assert.Equal(new[] { "Lottery(Clone)", "Role(Clone)" }, Queue());
        template.Lottery();
        Assert.Equal(2, dialogmanager.Instance.QueueCount());
        CloseRules();
        Assert.Equal(new[] { "Lottery(Clone)", "Join(Clone)" }, Queue());
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void T1_JoinedWithCardsGetsTheBoardMenu_WithoutTheEmptyBox_NotStartedOpensNothing()
    {
        // Joined with 2 boards and 3 pushed, so the count shows the pushed 3, and the menu and box
        // show without the empty mark.
        Build(1, true, 2, 3);
        Open();
        Assert.Equal("3", L.MpCount.text);
        Assert.Equal("Mp Box", Shown());
        Assert.True(L.MpCount.transform.parent.gameObject.activeSelf);
        Assert.Equal(new[] { "Lottery(Clone)" }, Queue());

        L.CloseLotteryUI();
        PlayerLoop.Frame();
        // With no boards left, reopening shows the box and the empty mark instead of the menu.
        Entry(me.UserID).Boards = 0;
        Open();
        Assert.Equal("Box NOcard", Shown());

        L.CloseLotteryUI();
        PlayerLoop.Frame();
        // With status -1 the spinner stays beside the lottery for at least 30 frames, and once it
        // leaves, none of the three parts is shown.
        ServerState.Lottery.Status = -1;
        template.Lottery();
        PlayerLoop.Frames(30);
        Assert.Equal(new[] { "Lottery(Clone)", "Loading" }, Queue());
        Until(() => Queue().Length == 1);
        Assert.Equal("", Shown());
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void T2_RulesPanelOpensAndClosesFromItsThreeOpeners()
    {
        Build(1);
        Open();
        CloseRules();
        var form = Top();
        // Opening the rules from the form hides the form. Closing them leaves the form on top
        // again, and it shows a few frames later.
        form.GetComponent<LotteryJoinedUIComponent>().OpenRoleUI();
        Assert.Equal(new[] { "Lottery(Clone)", "Join(Clone)", "Role(Clone)" }, Queue());
        Assert.False(form.activeSelf);
        CloseRules();
        Assert.Equal(new[] { "Lottery(Clone)", "Join(Clone)" }, Queue());
        Until(() => form.activeSelf);

        // Opened from the lottery itself, the rules go on top; closing them sets AnnounceSO to
        // RoleAfterJoined.
        L.OpenRoleUI();
        Assert.Equal("Role(Clone)", Top().name);
        CloseRules();
        Assert.Equal(new[] { "Lottery(Clone)", "Join(Clone)" }, Queue());
        Assert.Equal(AnnounceShowOpportunity.RoleAfterJoined, L.AnnounceSO);
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void T3_JoinChecksNameThenMobile_ThenGivesACardAndTheMenu()
    {
        Build(1);
        Open();
        CloseRules();
        var form = Top().GetComponent<LotteryJoinedUIComponent>();
        // The name is checked before the mobile; each empty field flashes its own message and
        // nothing is sent.
        form.Submit();
        Assert.Equal("抽奖人为空", Faded());
        form.UserNameLabel.GetComponent<UIInput>().value = "张三";
        form.Submit();
        Assert.Equal("联系电话为空", Faded());
        form.UserMobileLabel.GetComponent<UIInput>().value = "13812345678";
        form.Submit();
        Until(() => Box() == GlobalConst.LotteryJointedSuccessMsg);
        var e = Entry(me.UserID);
        // After joining, the entry holds both values and one board, while the shown pushed count
        // stays 0.
        Assert.Equal("True 张三 13812345678 1", string.Join(" ", e.Joined, e.Name, e.Mobile, e.Boards));
        Assert.Equal(new[] { "Lottery(Clone)", "CommonBox" }, Queue());
        Assert.Equal("Mp Box", Shown());
        Assert.Equal("0", L.MpCount.text);
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void T4_EndedDrawRevealsTheTiersOneAfterAnother_ATapWhileOneScalesInIsIgnored_ThenTheOverBox()
    {
        // The draw has ended and the user has already joined. The winner lists hold one winner in
        // tier 0, two in tier 1 and the user in tier 2.
        Build(0, true);
        // Writes the given bytes as img/w.png under the server's data folder, the path the
        // winners' avatar URL names, so a row's texture can load.
        Directory.CreateDirectory(Path.Combine(ServerState.DataDir, "img"));
        File.WriteAllBytes(Path.Combine(ServerState.DataDir, "img", "w.png"),
            Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAMAAAACCAIAAAASFvFNAAAAEElEQVR42mP4z8AAQQxwFgBB0gX7b/EWxwAAAABJRU5ErkJggg=="));
        var w = ServerState.Lottery.Winners;
        w[0].Add(Winner("一号", "13812345678").Id);
        w[1].Add(Winner("二号", "13900001111").Id);
        w[1].Add(Winner("三号", "13700002222").Id);
        w[2].Add(me.UserID);
        Entry(me.UserID).Mobile = "15011112222";
        Open();
        var start = Time.time;
        Assert.Equal("一等奖", L.ResultUIComponent.ResultTitle.text);
        Assert.True(L.LotteryBox_brimenix.activeSelf);
        Assert.False(L.LotteryBox.activeSelf);
        var row = Rows().Single();
        // Mobiles are masked to their first three and last four digits, so 13812345678 shows as
        // 138****5678.
        Assert.Equal(new[] { "ResultItem0", "一号", "138****5678" }, new[] { row.name, row.Name.text, row.Mobile.text });
        // The panel shows 3 s in, once the box has opened; the next tier waits for its 0.3 s tween too.
        Until(() => L.ResultUIComponent.GetComponent<TweenScale>().enabled);
        // A tap while the panel is still scaling in is ignored, and the same single row stays.
        L.ResultUIComponent.ShowNextResult();
        PlayerLoop.Frame();
        Assert.Same(row, Rows().Single());
        Until(Ready);
        // The range of 3.2 to 3.4 s leaves room for frame steps around the expected time.
        Assert.InRange(Time.time - start, 3.2f, 3.4f);
        Until(() => row.avatar.mainTexture != null);
        Assert.Equal(Vector3.one, L.ResultUIComponent.transform.localScale);
        Assert.Equal(UIDrawCall.Clipping.SoftClip, L.ResultUIComponent.ResultRoot.transform.parent.GetComponent<UIPanel>().clipping);
        Assert.Contains("[b]一等奖：[/b]一号  138****5678", L.AnnounceComponent.contentLabel.text);

        start = Time.time;
        L.ResultUIComponent.ShowNextResult();
        PlayerLoop.Frame();
        Assert.Equal("二等奖", L.ResultUIComponent.ResultTitle.text);
        var rows = Rows();
        Assert.Equal(new[] { "二号:139****1111", "三号:137****2222" }, rows.Select(x => x.Name.text + ":" + x.Mobile.text));
        // Rows in a tier sit 80 units apart going down, and each has a different background colour
        // from the next.
        Assert.Equal(-80, rows[1].transform.localPosition.y - rows[0].transform.localPosition.y);
        Assert.NotEqual(rows[0].Bg.color, rows[1].Bg.color);
        Until(Ready);
        // Later tiers have no box delay, so the next tier is ready about 1.3 s after the tap.
        Assert.InRange(Time.time - start, 1.2f, 1.4f);
        L.ResultUIComponent.ShowNextResult();
        PlayerLoop.Frame();
        Assert.Equal("三等奖", L.ResultUIComponent.ResultTitle.text);
        // The user's own row uses the mobile set on its entry before opening.
        Assert.Equal("150****2222", Rows().Single().Mobile.text);
        Until(Ready);
        L.ResultUIComponent.ShowNextResult();
        // After the last tier, the next tap opens the over box at once.
        Assert.Equal(GlobalConst.LotteryOverMsg, Box());
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void T5_PushingCardsCountsThemAndPlaysTheCard_NoCardsLeftClosesTheButton()
    {
        Build(1, true, 2, 0);
        Open();
        // Each push plays the card sequence, raises the shown count and takes a board from the
        // entry; the sequence hides after 1.1 s on sprite mp_11.
        L.PushBoad();
        Until(() => L.MpCount.text == "1");
        Assert.True(L.mpSquenceSprite.gameObject.activeSelf && L.MpCount.GetComponent<TweenScale>().enabled);
        Assert.Equal("Mp Box", Shown());
        Until(() => !L.mpSquenceSprite.gameObject.activeSelf);
        Assert.Equal("mp_11", L.mpSquenceSprite.spriteName);

        L.PushBoad();
        Until(() => L.MpCount.text == "2");
        // The second push uses the last board, so the menu gives way to the box and the empty
        // mark, and the server shows 0 boards and 2 pushed.
        Assert.Equal("Box NOcard", Shown());
        Assert.True(Entry(me.UserID).Boards == 0 && Entry(me.UserID).Pushed == 2);
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void T6_OwnCodeIsShown_AnEnteredCodeGivesCards_EmptyOrOwnCodeIsRefused()
    {
        Build(1, true);
        var inviter = Winner("邀请人", "13812345678");
        Open();
        Assert.Equal("Box NOcard", Shown());
        // Setcode shows the user's own code, and its button flashes that code. Getcode then shows
        // the input side instead.
        L.Setcode();
        var code = Top().GetComponent<LotteryUIInvitationcode>();
        var mine = ServerState.UserById(me.UserID).InviteCode;
        Assert.Equal(mine, code.mynumber.text);
        Assert.True(code.my.activeSelf && !code.other.activeSelf);
        code.BtnClick();
        Assert.Equal("您的邀请码是：" + mine, Faded());
        dialogmanager.Instance.CloseDialog(false);

        L.Getcode();
        code = Top().GetComponent<LotteryUIInvitationcode>();
        Assert.True(code.other.activeSelf && !code.my.activeSelf);
        code.BtnClick();
        // An empty code and the user's own code are refused. The inviter's code closes the dialog
        // and gives one board each to the user and the inviter.
        Assert.Equal("请输入邀请码", Faded());
        code.inputvalue.value = mine;
        code.BtnClick();
        Until(() => Faded() == "不能填写自己的邀请码");
        code.inputvalue.value = inviter.InviteCode;
        code.BtnClick();
        Until(() => L.Mp.activeSelf);
        Assert.Equal("Mp Box", Shown());
        Assert.Equal(new[] { "Lottery(Clone)" }, Queue());
        Assert.Equal(new[] { 1, 1 }, new[] { Entry(me.UserID).Boards, Entry(inviter.Id).Boards });
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void T7_CheckCardsShareAndClose()
    {
        Build(1, true, 1, 0);
        Open();
        Entry(me.UserID).Boards = 0;
        // CheckMp reads the server again, so the boards set to 0 make the empty mark show.
        L.CheckMp();
        Until(() => L.NOcard.activeSelf);
        // ShareLottery needs the ShareLink prefab registered; it sets the share platform to
        // Lottery and opens the link dialog on top.
        Resources.NewPrefab("Prefabs/Common/ShareLink").AddComponent<UIPanel>();
        L.ShareLottery();
        Assert.Equal(SharePlatform.Lottery, Manager<GameData>.Instance.SH);
        Assert.Equal("ShareLink(Clone)", Top().name);
        // Cleared here so that the check after closing shows CloseLotteryUI sets it back to true.
        GlobalConst.RoleBeforeJoinedFlag = false;

        L.CloseLotteryUI();
        PlayerLoop.Frame();
        Assert.Equal(0, dialogmanager.Instance.QueueCount());
        // Closing empties the queue and destroys the dialogs' objects, shows the message button
        // again and records "LotteryOut" in the cache manager.
        Assert.Equal(0, dialogmanager.Instance.transform.childCount);
        Assert.True(mesBtn.activeSelf && GlobalConst.RoleBeforeJoinedFlag);
        Assert.Equal("LotteryOut", Manager<CacheManager>.Instance.LotteryOuts);
    }

    [Fact]
    public void T7_TickerScrollsAndWraps_CallButtonScales_TestRowsAlternate()
    {
        var ticker = Add<ScrollingDisplayComponent>(null, "Announce");
        (ticker.targetView = ticker.gameObject.AddComponent<UIPanel>()).SetRect(0, 0, 400, 40);
        // The label resizes freely, so its width follows the text inside the 400 by 40 view.
        var text = ticker.contentLabel = Add<UILabel>(ticker.gameObject, "Text");
        text.overflowMethod = UILabel.Overflow.ResizeFreely;
        PlayerLoop.Frame();
        ticker.Init("一等奖：一号");
        float start = text.transform.localPosition.x;
        // The text starts beyond the view's right edge, which is at 200, by more than half its own
        // width.
        Assert.True(start > 200 + text.width / 2f);
        PlayerLoop.Frames(5);
        // Five frames move it 2 units to the left.
        Assert.Equal(start - 2, text.transform.localPosition.x);
        // The text is placed 1 unit short of the mirror of its start on the left, and five more
        // frames wrap it back to the start position.
        text.transform.localPosition = new Vector3(-start + 1, 0, 0);
        PlayerLoop.Frames(5);
        Assert.Equal(start, text.transform.localPosition.x);

        var btn = Child(null, "Call", false);
        var ts = Off(btn.AddComponent<TweenScale>());
        ts.to = new Vector3(1.2f, 1.2f, 1);
        // Pressing scales the button to its tween's target, and releasing returns it to scale one.
        btn.AddComponent<CallAnimation>().CallsSelect = Child(null, "CallsSelect", false);
        btn.SetActive(true);
        PlayerLoop.Frame();
        btn.SendMessage("OnPress", true);
        Until(() => btn.transform.localScale == ts.to);
        btn.SendMessage("OnPress", false);
        Until(() => btn.transform.localScale == Vector3.one);

        var grid = Add<UIGrid>(null, "Grid");
        // The test controller is built inactive so its fields are set before it starts; two frames
        // let it fill the grid.
        var test = Add<LotteryUIControllerTest>(null, "Test", false);
        test.ResultItem = Add<LotteryResultItem>(grid.gameObject, "Item");
        test.ResultItem.Bg = Add<UISprite>(test.ResultItem.gameObject, "Bg");
        test.ResultRoot = grid;
        test.gameObject.SetActive(true);
        PlayerLoop.Frames(2);
        var rows = grid.GetChildList();
        // Eight rows, 80 apart from y -80 down to -640, with backgrounds alternating from hidden;
        // the grid itself sits at y 80.
        Assert.Equal(8, rows.Count);
        Assert.Equal("False True False True", string.Join(" ", rows.Take(4).Select(t => t.GetComponent<LotteryResultItem>().Bg.gameObject.activeSelf)));
        Assert.Equal(new[] { -80f, -640f }, new[] { rows[0].localPosition.y, rows[7].localPosition.y });
        Assert.Equal(80, grid.transform.localPosition.y);
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void ShowLottery_CardsLeftShowTheMenuWithoutTheEmptyMark_NoneShowTheMark_NotJoinedGetsTheEmptyForm()
    {
        Build(1, true, 2, 5);
        Open();
        L.Mp.SetActive(false);
        // ShowLottery alone refreshes the open dialog from the server. The count shows the pushed
        // cards, no boards brings up the mark, and an entry that has not joined opens an empty
        // join form.
        LotteryController.Instance.ShowLottery();
        Until(() => L.Mp.activeSelf);
        Assert.Equal("5", L.MpCount.text);
        Assert.Equal("Mp Box", Shown());
        Entry(me.UserID).Boards = 0;
        LotteryController.Instance.ShowLottery();
        Until(() => L.NOcard.activeSelf);

        Entry(me.UserID).Joined = false;
        LotteryController.Instance.ShowLottery();
        Until(() => Top().name == "Join(Clone)");
        Assert.Equal("", Top().GetComponent<LotteryJoinedUIComponent>().UserNameLabel.text);
        // With the lottery and the join form open, the test expects uiCount to be 2.
        Assert.Equal(2, L.uiCount);
    }

    /// <summary>The lottery dialog opened and its user's cards shown by ShowLottery alone.</summary>
    void OpenByShowLottery()
    {
        // The template is opened directly as a dialog without Lottery(), so ShowLottery is the
        // only call here that reads the draw.
        dialogmanager.Instance.OpenDialog(template.gameObject);
        LotteryController.Instance.ShowLottery();
    }

    void JoinByTheForm()
    {
        Until(() => Top().name == "Join(Clone)");
        var form = Top().GetComponent<LotteryJoinedUIComponent>();
        form.UserNameLabel.GetComponent<UIInput>().value = "张三";
        form.UserMobileLabel.GetComponent<UIInput>().value = "13812345678";
        form.Submit();
    }

    [Fact]
    public void ShowLottery_KeepsTheStatus_SoAJoinedUsersCodeAndANewUsersFormAreSent()
    {
        Build(1, true, 1);
        var inviter = Winner("邀请人", "13812345678");
        OpenByShowLottery();
        Until(() => L.Mp.activeSelf);
        // With the status kept from ShowLottery, an entered code still reaches the server and adds
        // a board to the user's one.
        L.Getcode();
        Top().GetComponent<LotteryUIInvitationcode>().inputvalue.value = inviter.InviteCode;
        Top().GetComponent<LotteryUIInvitationcode>().BtnClick();
        Until(() => Queue().Length == 1);
        Assert.Equal(2, Entry(me.UserID).Boards);

        dialogmanager.Instance.CloseDialog(false);
        // Reopened after the entry is set to not joined, the join form submits and the user gets
        // the menu.
        Entry(me.UserID).Joined = false;
        OpenByShowLottery();
        JoinByTheForm();
        Until(() => Box() == GlobalConst.LotteryJointedSuccessMsg);
        Assert.Equal(new[] { "Lottery(Clone)", "CommonBox" }, Queue());
        Assert.Equal("Mp Box", Shown());
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void ShowLottery_NewUserJoiningAnEndedDrawGetsTheResults()
    {
        // An ended draw and a user who has not joined: once the user joins through the form, the
        // results open, and their only first-tier row is the user.
        Build(0);
        OpenByShowLottery();
        JoinByTheForm();
        Until(() => Rows().Length == 1);
        Assert.Equal("一等奖", L.ResultUIComponent.ResultTitle.text);
        Assert.Equal("张三", Rows()[0].Name.text);
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void ArtistCalls_WaitingArtistThenItsOpenPercentage_UnknownArtistFails()
    {
        SignIn();
        bool? ok = null;
        string error = null;
        AritistWaitingInfo info = null;
        var artist = Manager<ArtistHttpComp>.Instance;
        // WaitingArtist stores the name on the server user. The open percentage then reports the
        // name, a threshold of "10000" and how many users wait for it, and an unknown name reaches
        // the error callback with a not-found message.
        artist.WaitingArtist("TFBOYS", r => ok = r, Assert.Fail);
        Until(() => ok == true);
        Assert.Equal("TFBOYS", ServerState.UserById(me.UserID).Waiting);
        artist.FetchArtistOpenPercentage(r => info = r, Assert.Fail);
        Until(() => info != null);
        int waiting = ServerState.Users.Count(u => u.Waiting == "TFBOYS");
        Assert.Equal(new[] { "TFBOYS", "10000", waiting.ToString() }, new[] { info.AritistName, info.UserThreshold, info.WaitingUsers });
        artist.WaitingArtist("NOBODY", r => ok = r, e => error = e);
        Until(() => error != null);
        Assert.Equal("没有找到该明星", error);
    }
}
