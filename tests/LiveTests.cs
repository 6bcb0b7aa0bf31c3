/*
 * Exercises the live-video level end to end. LiveRecorder's static fields set and report the
 * capture side's state, KplayerCtrl.Stalling makes chosen stream URLs stall, and ServerState holds
 * the channels, the trailer banner and a channel cap. Enter logs in a stored user, registers a
 * second user, and relaunches to the main page before loading the Live level and building its
 * objects by hand. The second user's calls, made through Rpc, open and close channels that the
 * list picks up on its one-minute refresh. Meanwhile the stored user watches streams or
 * broadcasts, and results are read from the dialog queue, fade messages, tiles and the recorder.
 */
using System;
using System.IO;
using System.Linq;
using com.drarivel.LiveCapture;
using com.drarivel.liblivecapture;
using UnityEngine;
using Xunit;
using KState = KplayerCtrl.PlayerState;

/// <summary>The live scene: the list (V1), watching (V2), broadcasting (V3) and the capture test screen (V4).</summary>
public class LiveTests : SceneTest
{
    UILive live;
    UIGrid grid;
    UILabel badge;
    UserMeta me, other;

    public LiveTests()
    {
        // The recorder, stalling list and server channels are static, so every test resets them.
        // ConnectAnswer 1 lets a push connect, and the banner becomes the trailer tile at the head
        // of the list.
        LiveRecorder.CameraSupported = true;
        LiveRecorder.Previewing = LiveRecorder.Recording = false;
        LiveRecorder.Url = null;
        LiveRecorder.Facing = LiveRecorder.FailNext = 0;
        LiveRecorder.ConnectAnswer = 1;
        KplayerCtrl.Stalling.Clear();
        ServerState.Channels.Clear();
        ServerState.MaxChannels = 20;
        ServerState.Banner = new Server.Channel { Id = "vod1", UserId = "", Url = "rtmp://media.example/vod/vod1", Title = "往期精彩回放" };
    }

    static T A<T>(GameObject parent, string name) where T : Component { return Child(parent, name).AddComponent<T>(); }

    /// <summary>The LiveListItem prefab: cover, host (avatar, name), badge box (text), title, viewer count, background.</summary>
    static LiveListItem ItemPrefab()
    {
        var p = Resources.NewPrefab("Prefabs/Live/LiveListItem");
        var g = new[] { "Texture", "User", "Box", "LiveName", "UserNum", "Bg" }.Select(n => Child(p, n)).ToArray();
        var h = new[] { Child(g[1], "Head"), Child(g[1], "Name"), Child(g[2], "Text") };
        var item = p.AddComponent<LiveListItem>();
        item.uiTexture = g[0].AddComponent<UITexture>();
        item.uibox = g[2].AddComponent<UISprite>();
        item.tLiveName = g[3].AddComponent<UILabel>();
        item.tUserNum = g[4].AddComponent<UILabel>();
        item.User = g[1].transform;
        item.Bg = g[5].transform;
        item.uiUser = h[0].AddComponent<UITexture>();
        item.tUserName = h[1].AddComponent<UILabel>();
        item.tBoxText = h[2].AddComponent<UILabel>();
        return item;
    }

    /// <summary>The Live level's objects as the scene holds them, LiveCaptureCtrl on "UILive" (the recorder's callbacks go there).</summary>
    void BuildScene()
    {
        // The root stays inactive until all of UILive's fields are set.
        var root = new GameObject("UILive");
        root.SetActive(false);
        var start = Child(root, "StartLive");
        var list = Child(start, "UIList");
        list.AddComponent<UIPanel>();
        list.AddComponent<UIScrollView>();
        list.AddComponent<SpringPanel>().enabled = false;
        list.AddComponent<LiveScrollViewControl>();
        A<UISprite>(Child(Child(start, "StartPanl"), "BtnLive"), "BtnLiveMask");
        var l = Child(root, "Live");
        A<UISprite>(l, "wifi");
        var input = A<UIInput>(Child(l, "Lisvego"), "Input");
        var livein = Child(l, "Livein");
        Child(livein, "BtnShareBox");
        A<UILabel>(livein, "UserNum");
        badge = A<UILabel>(A<UISprite>(l, "LiveBox").gameObject, "TLivein");
        live = root.AddComponent<UILive>();
        live.mLiveCaptureCtrl = root.AddComponent<LiveCaptureCtrl>();
        live.kplayerCtrl = A<KplayerCtrl>(root, "KPlayer");
        live.mTex = A<UITexture>(root, "LiveTex");
        live.mBg = Child(root, "Bg");
        live.uiGrid = grid = A<UIGrid>(list, "Grid");
        live.mLiveListItem = ItemPrefab();
        live.oninput = input;
        live.text = input.label = A<UILabel>(input.gameObject, "Label");
        Resources.NewPrefab("Prefabs/Common/ShareLink").AddComponent<UIPanel>();
        root.SetActive(true);
    }

    /// <summary>A stored user launches (music on), goes to the Live level, and its scene is built.</summary>
    void Enter()
    {
        Launch();
        me = StoreUser();
        other = Register();
        // The second user is registered first, and the relaunch then starts the app again with the
        // stored user.
        Relaunch();
        LoadingOverlays();
        Until(() => Application.loadedLevelName == "MainPage");
        SceneManager.LoadScene(SceneManager.SceneType.Live);
        Until(() => Application.loadedLevelName == "Live");
        BuildScene();
    }

    /// <summary>
    /// Tile i of the grid; tile 0 is the trailer.
    /// </summary>
    LiveListItem Tile(int i) { return grid.GetChild(i).GetComponent<LiveListItem>(); }

    bool Shown(string path) { return live.transform.Find(path).gameObject.activeSelf; }

    /// <summary>The list is up: seven tiles and no dialog waiting.</summary>
    void Listed() { Until(() => grid.transform.childCount == 7 && !dialogmanager.Instance.dialogQueue.Any(d => d.go.name == "Loading")); }

    /// <summary>
    /// Whether a queued dialog has this key, such as the player's connecting and buffering dialogs.
    /// </summary>
    static bool Open(string key) { return dialogmanager.Instance.dialogQueue.Any(d => d.key == key); }

    static Transform Box(string msg)
    {
        // The newest queued dialog whose Message label reads msg, or null if there is none.
        return dialogmanager.Instance.dialogQueue.Select(d => d.go.transform)
            .LastOrDefault(t => t.Find("Message") && t.Find("Message").GetComponent<UILabel>().text == msg);
    }

    static Transform WaitBox(string msg, float seconds = 10f)
    {
        Transform box = null;
        Until(() => (box = Box(msg)) != null, seconds);
        return box;
    }

    static void Press(Transform box, string button) { box.Find(button).gameObject.SendMessage("OnClick"); }

    static bool Faded(string msg)
    {
        return dialogmanager.Instance.GetComponentsInChildren<UILabel>().Any(l => l.text == msg && l.transform.parent.name == "FadeOutMessage");
    }

    /// <summary>The second user's call to the server's /live methods.</summary>
    void Rpc(string method, string more = "")
    {
        // Builds the JSON request body by hand with the second user's id and token. The extra text
        // is spliced in after user_meta, so it must begin with a comma.
        ServerState.Rpc("/live", "{\"method\":\"" + method + "\",\"params\":{\"user_meta\":{\"user_id\":\"" + other.UserID
            + "\",\"token\":\"" + other.UserToken + "\"}" + more + "}}");
    }

    Server.Channel OtherGoesLive()
    {
        Rpc("reqLiveChannel");
        // The server appends each new channel, so the last one belongs to the second user.
        var ch = ServerState.Channels.Last();
        Rpc("setLiveTitle", ",\"video_id\":\"" + ch.Id + "\",\"video_title\":\"晚安\"");
        return ch;
    }

    void Pow(string code)
    {
        // Opens the invitation-code dialog, types the code and confirms it.
        live.BtnReqLiveChannelPow();
        var box = dialogmanager.Instance.dialogQueue.Last().go.transform;
        box.Find("Input").GetComponent<UIInput>().value = code;
        Press(box, "BtnOk");
    }

    [Fact]
    public void V1_ListShowsTheTrailerAndLivesEveryMinuteAndOnPull()
    {
        // Writes the trailer thumbnail where the server serves images; the trailer tile must later
        // show it as a texture 3 pixels wide.
        Directory.CreateDirectory(Path.Combine(ServerState.DataDir, "img"));
        File.WriteAllBytes(Path.Combine(ServerState.DataDir, "img", "vod1.png"),
            Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAMAAAACCAIAAAASFvFNAAAAEElEQVR42mP4z8AAQQxwFgBB0gX7b/EWxwAAAABJRU5ErkJggg=="));
        ServerState.Banner.Thumbnail = "http://resource.service.example:8084/img/vod1.png";
        Enter();
        // UILive's object is inactive right after the scene is built, before the list is up.
        Assert.False(live.gameObject.activeSelf);
        Listed();
        Assert.Equal("重播", Tile(0).tBoxText.text);
        Until(() => Tile(0).uiTexture.mainTexture.width == 3);
        Assert.All(Enumerable.Range(1, 6), i => Assert.False(Tile(i).uibox.gameObject.activeSelf));
        var ch = OtherGoesLive();
        // A minute of game time triggers the list's timed refresh, which brings in the new channel
        // as tile 1.
        PlayerLoop.Frame(60f);
        Until(() => Tile(1).tUserName.text == "饭米粒" + other.UserID);
        Assert.Equal("晚安", Tile(1).tLiveName.text);
        Assert.Equal("正在直播", Tile(1).tBoxText.text);
        // Tile 6 sits at 1200 along x, which is six grid cells of 200.
        Assert.Equal(new Vector3(1200, 0, 0), grid.GetChild(6).localPosition);

        Rpc("quitLive", ",\"video_id\":\"" + ch.Id + "\"");
        var list = grid.transform.parent.gameObject;
        // A downward drag of 150 followed by a release refreshes the list at once, and the ended
        // stream loses its badge.
        list.SendMessage("OnDrag", new Vector2(0, -150));
        list.SendMessage("OnDragEnd");
        Until(() => !Tile(1).uibox.gameObject.activeSelf);
        // With the user's tokens gone, the next timed refresh shows the server's invalid-token
        // message.
        ServerState.UserById(me.UserID).Tokens.Clear();
        PlayerLoop.Frame(60f);
        Until(() => Faded("token无效，请重新登录"));
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void V1_EndedStreamsLeaveTheListAndOpenNothing()
    {
        Enter();
        Listed();
        // Seven live channels plus the trailer make eight tiles, one more than the list shows when
        // nothing is live.
        for (int i = 0; i < 7; i++)
            ServerState.Channels.Add(new Server.Channel { Id = "live" + i, UserId = other.UserID, Url = "rtmp://media.example/live/live" + i, Title = "晚安" });
        PlayerLoop.Frame(60f);
        Until(() => grid.transform.childCount == 8);
        ServerState.Channels.Clear();
        PlayerLoop.Frame(60f);
        Listed();
        // After the refresh, tile 1 no longer belongs to a channel, so tapping it starts no player
        // and keeps the list shown.
        Tile(1).OnSetUrl();
        Assert.False(live.kplayerCtrl.gameObject.activeSelf);
        Assert.True(Shown("StartLive"));
    }

    [Fact]
    public void V1_TrailerBadgeShowsOnATileTheListHadWhenTheFirstTrailerCallFailed()
    {
        var banner = ServerState.Banner;
        // With no banner, the first trailer request fails and the list has only six tiles.
        ServerState.Banner = null;
        Enter();
        Until(() => live.gameObject.activeSelf);
        PlayerLoop.Frame(60f);
        Until(() => grid.transform.childCount == 6);
        ServerState.Banner = banner;
        OtherGoesLive();
        PlayerLoop.Frame(60f);
        Listed();
        Tile(1).OnSetUrl();
        Until(() => live.kplayerCtrl.getState() == KState.Playing);
        live.BtnBack();
        // After watching a stream and going back, the trailer tile gets its replay badge, even
        // though the list was built before the trailer loaded.
        Until(() => Tile(0).tBoxText.text == "重播");
        Assert.True(Tile(0).uibox.gameObject.activeSelf && Tile(0).tBoxText.gameObject.activeSelf);
    }

    [Fact]
    public void V2_WatchingAStreamUntilItsHostLeaves()
    {
        Enter();
        var ch = OtherGoesLive();
        Listed();
        var bgm = UIManager.Instance.MusicPlayerCtrl;
        Tile(1).OnSetUrl();
        // Watching pauses the background music and shows the player's connecting dialog until the
        // stream plays.
        Assert.Equal(KState.Paused, bgm.getState());
        Assert.True(Open("mKplayerCtrlPlay"));
        Until(() => live.kplayerCtrl.getState() == KState.Playing && !Open("mKplayerCtrlPlay"));
        Assert.True(Shown("Live/Livein/BtnShareBox"));
        Assert.False(Shown("StartLive") || Shown("Bg"));

        Rpc("quitLive", ",\"video_id\":\"" + ch.Id + "\"");
        // Three minutes after the host quits, the watcher gets the host-left box. Its OK returns
        // to the list, resumes the music and resets the player.
        PlayerLoop.Frame(180f);
        Press(WaitBox("播主下班了，大家转移阵地吧"), "BtnOk");
        Assert.True(Shown("StartLive") && Shown("Bg"));
        Assert.Equal(KState.Playing, bgm.getState());
        Assert.Equal(KState.Uninited, live.kplayerCtrl.getState());
        Listed();
        Assert.False(Tile(1).uibox.gameObject.activeSelf);
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void V2_TrailerWithoutUrlEmptyUrlStallsAndAnEndWhileListed()
    {
        // A banner without a URL gives the trailer tile a badge text other than the replay one,
        // and tapping that tile only shows a box with the banner title.
        ServerState.Banner.Url = null;
        Enter();
        ServerState.Channels.Add(new Server.Channel { Id = "live0", UserId = other.UserID, Url = "", Title = "无地址" });
        Listed();
        Assert.Equal("预告", Tile(0).tBoxText.text);
        Tile(0).OnSetUrl();
        Press(WaitBox("往期精彩回放"), "BtnOk");
        // A channel with an empty URL opens nothing.
        Tile(1).OnSetUrl();
        Assert.True(Shown("StartLive"));
        Assert.False(live.kplayerCtrl.gameObject.activeSelf);

        var ch = OtherGoesLive();
        // Adding the URL to Stalling makes the player stall: the first attempt shows the
        // connection-failed box, and OK after clearing Stalling retries and plays.
        KplayerCtrl.Stalling.Add(ch.Url);
        PlayerLoop.Frame(60f);
        Listed();
        Tile(1).OnSetUrl();
        var box = WaitBox("网络连接失败，请重试");
        KplayerCtrl.Stalling.Clear();
        Press(box, "BtnOk");
        Until(() => live.kplayerCtrl.getState() == KState.Playing && !Open("mKplayerCtrlPlay"));
        // Stalling again during play shows the buffering dialog and, within 15 seconds, a failure
        // box whose Cancel returns to the list.
        KplayerCtrl.Stalling.Add(ch.Url);
        Until(() => Open("PlayerCtrlBuffering"));
        Press(WaitBox("与网络连接失败，请重试", 15f), "BtnCancel");
        Assert.True(Shown("StartLive"));

        KplayerCtrl.Stalling.Clear();
        Listed();
        Tile(1).OnSetUrl();
        Until(() => live.kplayerCtrl.getState() == KState.Playing);
        // Here three minutes of play also bring up the failure box; its OK keeps the player
        // playing and the list hidden.
        PlayerLoop.Frame(180f);
        Press(WaitBox("与网络连接失败，请重试"), "BtnOk");
        Until(() => live.kplayerCtrl.getState() == KState.Playing);
        Assert.False(Shown("StartLive"));
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void V3_BroadcastPreviewsGoesLiveBeatsAndEndsAfterThreeMinutes()
    {
        Enter();
        Listed();
        // Requesting a channel shows the three-minute notice, creates the user's channel on the
        // server, starts the preview and pauses the music.
        live.BtnReqLiveChannel();
        var box = WaitBox("本次直播时长3分钟，请把握好时间");
        var ch = ServerState.Channels.Single(c => c.UserId == me.UserID);
        Assert.True(LiveRecorder.Previewing);
        Assert.Equal(KState.Paused, UIManager.Instance.MusicPlayerCtrl.getState());
        PlayerLoop.Frame();
        Assert.Equal("准备直播", badge.text);
        Press(box, "BtnOk");
        live.BtnChangeCamera();
        Assert.Equal(1, LiveRecorder.Facing);
        // BtnInputOver trims the title, so the channel's title has no surrounding spaces.
        live.oninput.value = " 晚安 ";
        live.BtnInputOver();
        live.BtnStartLive();
        Until(() => badge.text == "正在直播");
        Assert.Equal("晚安", ch.Title);
        Assert.Equal(ch.Url, LiveRecorder.Url);
        Assert.True(LiveRecorder.Recording && Shown("Live/Livein"));
        Assert.False(Shown("Live/Lisvego") || Shown("Live/Livein/BtnShareBox"));
        live.BtnShare();
        Assert.Equal(SharePlatform.live, Manager<GameData>.Instance.SH);
        Until(() => ch.Beats == 1);

        // Steps up to 200 seconds in half-second frames until the end box appears; 36 or 37 beats
        // over three minutes is one beat about every five seconds.
        Assert.True(PlayerLoop.RunUntil(() => Box("直播结束，继续抢枪抢") != null, 200f, 0.5f));
        Assert.InRange(ch.Beats, 36, 37);
        // Ending frees the channel on the server, stops recording and preview, shows the list and
        // resumes the music.
        Until(() => !ServerState.Channels.Contains(ch));
        Assert.False(LiveRecorder.Recording || LiveRecorder.Previewing);
        Assert.True(Shown("StartLive"));
        Assert.Equal(KState.Playing, UIManager.Instance.MusicPlayerCtrl.getState());
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void V3_CooldownFullChannelsCameraRefusedAndLeaving()
    {
        Enter();
        Listed();
        // A cap of zero channels makes the request fail with the full-channels fade.
        ServerState.MaxChannels = 0;
        live.BtnReqLiveChannel();
        Until(() => Faded("直播通道已满，请稍后再试"));
        ServerState.MaxChannels = 20;
        // Thirty seconds later a new request is ignored and opens no dialog; another thirty
        // seconds pass before the list is checked again.
        PlayerLoop.Frame(30f);
        live.BtnReqLiveChannel();
        Assert.Equal(0, dialogmanager.Instance.QueueCount());
        PlayerLoop.Frame(30f);
        Listed();

        // On a device without camera support the request shows a box, and its OK frees the channel
        // and returns to the list.
        LiveRecorder.CameraSupported = false;
        live.BtnReqLiveChannel();
        Press(WaitBox("您的设备不支持或者摄像头被禁用，请打开后尝试"), "BtnOk");
        Until(() => ServerState.Channels.Count == 0);
        Assert.True(Shown("StartLive"));

        LiveRecorder.CameraSupported = true;
        Listed();
        live.BtnReqLiveChannel();
        Until(() => LiveRecorder.Previewing);
        // Switching cameras once the device stops reporting camera support shows a fade message.
        LiveRecorder.CameraSupported = false;
        live.BtnChangeCamera();
        Assert.True(Faded("你的设备不支持"));
        // Back during preview asks for confirmation, then frees the channel and stops the preview;
        // back from the list leaves the level.
        live.BtnBack();
        Press(WaitBox("是否退出直播"), "BtnOk");
        Until(() => ServerState.Channels.Count == 0);
        Assert.False(LiveRecorder.Previewing);
        Listed();
        live.BtnBack();
        Until(() => Application.loadedLevelName == "MainPage");
    }

    [Fact]
    public void V3_VipCodeAndTitleChecksAndNoTimeLimit()
    {
        Enter();
        Listed();
        // A blank code is refused with a fade, and Escape then closes the code dialog without
        // leaving the Live level.
        Pow(" ");
        Assert.True(Faded("请输入直播通道邀请码"));
        Input.SetKeyDown(KeyCode.Escape);
        PlayerLoop.Frames(3);
        Assert.Equal(0, dialogmanager.Instance.QueueCount());
        Assert.Equal("Live", Application.loadedLevelName);
        Pow("123456");
        Until(() => Faded("直播通道码错误"));
        // 888888 is accepted, stored as the channel's password, and skips the three-minute notice.
        Pow("888888");
        Until(() => LiveRecorder.Previewing);
        var ch = ServerState.Channels.Single();
        Assert.Equal("888888", ch.Password);
        Assert.Null(Box("本次直播时长3分钟，请把握好时间"));

        // An empty title is refused and the input gets focus on the next frame; a title containing
        // "!" is refused with a different fade.
        live.BtnStartLive();
        Assert.True(Faded("直播标题不可为空，请重新输入"));
        PlayerLoop.Frame();
        Assert.True(live.oninput.isSelected);
        live.oninput.value = "晚安!";
        live.BtnInputOver();
        Assert.True(Faded("直播标题不可包含特殊字符"));
        live.oninput.value = "晚安";
        live.BtnStartLive();
        Until(() => badge.text == "正在直播");
        // 200 one-second frames run past three minutes, yet the broadcast keeps beating and
        // recording and no end box appears.
        PlayerLoop.Frames(200, 1f);
        Until(() => ch.Beats >= 40);
        Assert.True(LiveRecorder.Recording);
        Assert.Contains(ch, ServerState.Channels);
        Assert.Null(Box("直播结束，继续抢枪抢"));
    }

    /// <summary>A broadcast whose push never connects: the badge says it is connecting.</summary>
    void Connecting()
    {
        Enter();
        Listed();
        // ConnectAnswer 10 keeps the push from connecting, so the badge stays on its connecting
        // text.
        LiveRecorder.ConnectAnswer = 10;
        live.BtnReqLiveChannel();
        Press(WaitBox("本次直播时长3分钟，请把握好时间"), "BtnOk");
        live.oninput.value = "晚安";
        live.BtnStartLive();
        Until(() => badge.text == "正在连接");
    }

    [Fact]
    public void V3_RecorderTimeoutAndErrorsShowTheirBoxes()
    {
        Connecting();
        var ch = ServerState.Channels.Single();
        // Within 15 seconds the connect timeout shows the failure box with recording still off.
        // After ConnectAnswer is set back to 1, OK retries and goes live.
        var box = WaitBox("与网络连接失败，请重试", 15f);
        Assert.False(LiveRecorder.Recording);
        LiveRecorder.ConnectAnswer = 1;
        Press(box, "BtnOk");
        Until(() => badge.text == "正在直播");

        Func<int> records = () => AndroidJavaObject.Calls.Count(c => c.EndsWith(".startRecord"));
        int n = records();
        // Recorder event 12 shows the network failure box, and its OK makes exactly one new
        // startRecord call.
        LiveRecorder.Send(12, 0);
        Press(WaitBox("与网络连接失败，请重试"), "BtnOk");
        Assert.Equal(n + 1, records());
        PlayerLoop.Frames(2);
        Assert.True(LiveRecorder.Recording);
        // Event 11 shows the broadcast-error box, and its OK ends the broadcast.
        LiveRecorder.Send(11, 0);
        Press(WaitBox("直播异常，请退出后重试"), "BtnOk");
        Until(() => !ServerState.Channels.Contains(ch));
        Assert.False(LiveRecorder.Recording || LiveRecorder.Previewing);
        Assert.True(Shown("StartLive"));
    }

    [Fact]
    public void V3_LeavingWhileConnectingThenTheTimeoutBoxQuitsQuietly()
    {
        Connecting();
        // Leaving is confirmed while still connecting; the timeout box still arrives afterwards,
        // and its Cancel must run without exceptions.
        live.BtnBack();
        Press(WaitBox("是否退出直播"), "BtnOk");
        Press(WaitBox("与网络连接失败，请重试", 15f), "BtnCancel");
        PlayerLoop.Frame();
        Assert.Empty(PlayerLoop.Exceptions);
        Assert.True(Shown("StartLive"));
    }

    [Fact]
    public void V4_CaptureTestScreenPreviewsSwitchesRecordsAndShowsErrors()
    {
        // The capture demo sits on an inactive camera object until its controller is assigned.
        var cam = new GameObject("Main Camera");
        cam.SetActive(false);
        var demo = cam.AddComponent<LiveCaptureDemo>();
        demo.mLiveCaptureCtrl = cam.AddComponent<LiveCaptureCtrl>();
        cam.SetActive(true);
        // GUI.Press clicks the immediate-mode button with that caption; the result is checked
        // after the next frame.
        GUI.Press("StartPreview");
        PlayerLoop.Frame();
        Assert.True(LiveRecorder.Previewing);
        Assert.Equal(800, LiveRecorder.Height);
        GUI.Press("Front");
        PlayerLoop.Frame();
        Assert.Equal(1, LiveRecorder.Facing);
        GUI.Press("StartRecord");
        PlayerLoop.Frames(2);
        // Recording pushes to the demo's fixed URL, and the title label reports that it is
        // recording.
        Assert.Equal("rtmp://10.1.1.122/hls/stream", LiveRecorder.Url);
        Assert.Contains("Title: Recording...", GUI.Labels);
        // Event 12 stops the recording, and the title shows the error number.
        LiveRecorder.Send(12, 0);
        PlayerLoop.Frames(2);
        Assert.Contains("Title: Error: 12", GUI.Labels);
        Assert.False(LiveRecorder.Recording);
        GUI.Press("StopPreview");
        PlayerLoop.Frame();
        Assert.False(LiveRecorder.Previewing);
        // After the two text fields are retyped, the next preview uses a height of 720 instead of
        // 800.
        GUI.Type("800", "");
        PlayerLoop.Frame();
        GUI.Type("0", "720");
        GUI.Press("StartPreview");
        PlayerLoop.Frame();
        Assert.Equal(720, LiveRecorder.Height);
        Assert.Empty(PlayerLoop.Exceptions);
    }
}
