/*
 * Runs the hut scene the way the app reaches it. EnterHut logs in a user who follows an artist,
 * registers a hand-built room bundle, loads the hut level through the loading overlays, and builds
 * the level's UI objects. The room asset carries the camera rig, a two-point camera path and the
 * sign-in figures. BuildHutScene wires HutManager to its buttons and dialog prefabs. The tests
 * then drive the camera tour, the hut buttons, leaving and returning, and the daily sign-in,
 * reading results from the dialog queue, the fade message and the server's state.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The hut scene: loading the room (H1), the hut UI (H2), daily sign-in (H3).</summary>
public class HutTests : SceneTest
{
    UserMeta me;
    HutManager hut;
    GameObject mesBtn, others, range;

    public HutTests()
    {
        // The sign-in counters and HouseID are static and shared across tests, so each instance
        // starts from zero.
        GlobalConst.HouseID = "";
        GlobalConst.NowSignCount = GlobalConst.TotalSignCount = 0;
        GlobalConst.IsSignToday = false;
    }

    public override void Dispose()
    {
        // Clears the fixed server date set by the sign-in test, so it does not carry over into the
        // next test.
        ServerState.Today = null;
        base.Dispose();
    }

    static GameObject Panel(string path)
    {
        // Registers a prefab at the given resource path with a UIPanel, which is the form the
        // dialog prefabs take here.
        var go = Resources.NewPrefab(path);
        go.AddComponent<UIPanel>();
        return go;
    }

    static T Open<T>() where T : Component
    {
        // Returns the newest dialog carrying a T, or null when none does; the predicate relies on
        // Unity turning a missing component into false.
        return dialogmanager.Instance.dialogQueue.Select(d => d.go.GetComponent<T>()).LastOrDefault(c => c);
    }

    static string Faded()
    {
        // Text of the fade-out message under the dialog manager, or null while none is shown.
        var m = dialogmanager.Instance.transform.Find("FadeOutMessage/Label");
        return m ? m.GetComponent<UILabel>().text : null;
    }

    /// <summary>The room bundle's main asset: camera rig and path, sign-in figures.</summary>
    static GameObject RoomAsset()
    {
        var r = Resources.NewPrefab("RoomEXO");
        var cam = Child(Child(Child(r, "InOutObj"), "FingerAndCamera"), "Main Camera");
        var path = Child(r, "CameraPath");
        // The camera tour starts at p0 and ends at p1, where the first test expects the camera to
        // rest at (0, 1, -2).
        Child(path, "p0").transform.position = new Vector3(0, 2, -4);
        Child(path, "p1").transform.position = new Vector3(0, 1, -2);
        var sign = Child(r, "Register");
        var parts = new[] { "Boy", "Girl", "BoyTarget", "GirlTarget", "BoyOrigin", "GirlOrigin", "Frame" }.Select(n => Child(sign, n)).ToArray();
        // The boy and girl stand at x -1 and x 1, while their targets stay at the origin, so
        // sign-in moves the boy along the line from (-1, 0, 0) towards zero.
        parts[0].transform.position = new Vector3(-1, 0, 0);
        parts[1].transform.position = new Vector3(1, 0, 0);
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        var switcher = cam.AddComponent<CameraSwitcher>();
        switcher.Cam = cam;
        switcher.Json = switcher.JsonManual = new TextAsset("[]");
        var auto = r.AddComponent<CameraAutoPlay>();
        auto.CameraPath = path;
        auto.Speed = 2;
        auto.HighlightingE = cam.AddComponent<HighlightingEffect>();
        auto.HighlightingE.enabled = false;
        parts[6].AddComponent<HighlightableObject>();
        var anim = sign.AddComponent<RegisterAnimatorComponent>();
        anim.BoyObj = parts[0]; anim.GirlObj = parts[1]; anim.BoyTarget = parts[2]; anim.GirlTarget = parts[3];
        anim.BoyOrigin = parts[4]; anim.GirlOrigin = parts[5];
        var ctrl = sign.AddComponent<RegisterController>();
        ctrl.regComponent = anim;
        ctrl.RegisterFrame = parts[6];
        return r;
    }

    /// <summary>The sign-in panel: seven days with a star each, the total "day", heart, flying star.</summary>
    static GameObject SignPanel()
    {
        var p = Resources.NewPrefab("hut/Sign");
        var points = Child(p, "points");
        // One numbered point per day of the week, each with a star that starts hidden.
        for (int i = 1; i <= 7; i++) Child(Child(points, i.ToString()), "star", false);
        var day = Child(p, "day");
        var love = Child(p, "redlove", false);
        var star = Child(p, "movestar", false);
        p.AddComponent<UIPanel>();
        day.AddComponent<UILabel>();
        p.AddComponent<AudioSource>();
        var s = p.AddComponent<SignTotal>();
        s.pointtrans = points.transform;
        s.redlove = love;
        s.movestar = star;
        return p;
    }

    /// <summary>The hut level's objects as the scene holds them.</summary>
    void BuildHutScene()
    {
        // The UI root stays inactive while HutManager's fields are set, so its startup code sees
        // all of them.
        var ui = new GameObject("HutUI");
        ui.SetActive(false);
        var hello = Resources.NewPrefab("room/RoomSayHello");
        var word = Child(hello, "word", false);
        var exo = Child(hello, "exo", false);
        hello.AddComponent<UIPanel>();
        var say = hello.AddComponent<RoomSayHello>();
        say.sayhelloword = word.AddComponent<UILabel>();
        say.exo = exo;
        Panel("Prefabs/Common/ShareLink");
        hut = ui.AddComponent<HutManager>();
        hut.OutHut = Child(ui, "OutHut", false);
        hut.ShowMesBtn = mesBtn = Child(ui, "ShowMesBtn", false);
        // Index 0 is the closed-messages icon and index 1 the open one; MessageShow switches
        // between them.
        hut.mestexs = new[] { Child(mesBtn, "mes"), Child(mesBtn, "mesOpen", false) };
        hut.otherobjs = others = Child(ui, "others");
        hut.ExcGoodsRange = range = Child(ui, "ExcGoodsRange", false);
        hut.mesobj = Panel("hut/Messages");
        hut.Package = Panel("hut/Package");
        hut.ShadePage = Panel("hut/Shade");
        hut.signobj = SignPanel();
        ui.AddComponent<HomeSceneMain>();
        ui.SetActive(true);
    }

    /// <summary>A user following EXO enters the hut from the main page as the app does it.</summary>
    void EnterHut(bool withRoom = true)
    {
        Launch();
        me = StoreUser();
        ServerState.UserById(me.UserID).Artist = "EXO";
        // Passing false leaves the room bundle unregistered, which the missing-bundle test relies
        // on.
        if (withRoom) AssetBundle.Register("RoomEXO", RoomAsset());
        LoadingOverlays();
        SceneManager.LoadScene(SceneManager.SceneType.HutDynamicBase);
        Until(() => Application.loadedLevelName == "HutDynamicBase");
        BuildHutScene();
    }

    [Fact]
    public void RoomLoadsThroughTheLoadingScreenAndFliesTheCamera()
    {
        EnterHut();
        GameObject room = null;
        Until(() => room = GameObject.Find("Room"));
        var cam = room.transform.Find("InOutObj/FingerAndCamera/Main Camera");
        Until(() => cam.position.y > 1.5f, 20); // the tour's first point, (0, 2, -4)
        Until(() => GlobalConst.HouseID == "1");
        Assert.Equal("EXO的小屋", GlobalConst.HouseName);
        Assert.Equal("1", GlobalConst.ArtistId);
        // OutHut appears once the tour ends. By then the camera rests on p1, highlighting is on,
        // the ranking button is shown, the greeting is open and the loading screen is gone.
        Until(() => hut.OutHut.activeSelf, 20);
        Assert.Equal(new Vector3(0, 1, -2), cam.position);
        Assert.True(cam.GetComponent<HighlightingEffect>().enabled);
        Assert.True(range.activeSelf);
        Assert.NotNull(Open<RoomSayHello>());
        Assert.False(UIManager.Instance.uiStartLoading.gameObject.activeSelf);
        Assert.Empty(PlayerLoop.Exceptions);
        // The first back press closes the greeting; the second leaves for the main page.
        Input.SetKeyDown(KeyCode.Escape);
        PlayerLoop.Frame();
        Assert.Null(Open<RoomSayHello>());
        Input.SetKeyDown(KeyCode.Escape);
        Until(() => Application.loadedLevelName == "MainPage");
    }

    [Fact]
    public void MissingBundleShowsItsMessageAndResourceManagerGivesABundleOrWwwError()
    {
        var rm = new GameObject("ResourceManager").AddComponent<ResourceManager>();
        // Points the manager's private bundle URL at StreamingAssets, so the room bundle downloads
        // from there while "Nothing" fails with the manager's www error.
        typeof(ResourceManager).GetField("abServerUrl", BindingFlags.Instance | BindingFlags.NonPublic)
            .SetValue(rm, "file://" + Application.streamingAssetsPath);
        AssetBundle bundle = null;
        string error = null;
        rm.StartCoroutine(rm.DownloadResource("RoomEXO_Andr.assetBunldes", 1, b => bundle = b, e => error = e));
        rm.StartCoroutine(rm.DownloadResource("Nothing", 1, b => { }, e => error = e));
        Until(() => bundle != null && error != null);
        Assert.Equal("www error!", error);
        Assert.IsType<GameObject>(bundle.mainAsset);

        var data = Application.dataPath;
        // With the data path moved to an empty folder the room bundle is not found: the fade names
        // the StreamingAssets file it tried, and no Room appears after 30 frames. The finally
        // block restores the path for later tests.
        Application.dataPath = Path.Combine(Persistent, "Data");
        try
        {
            EnterHut(false);
            Until(() => Faded() != null);
            Assert.Contains("StreamingAssets/RoomEXO_Andr.assetBunldes", Faded());
            PlayerLoop.Frames(30);
            Assert.Null(GameObject.Find("Room"));
        }
        finally { Application.dataPath = data; }
    }

    [Fact]
    public void HutUiGreetsTogglesSharesAndLeaves()
    {
        EnterHut();
        Until(() => hut.OutHut.activeSelf, 20);
        // Entering lists the user as online in house 1; leaving removes the id again at the end of
        // the test.
        Assert.Contains(me.UserID, ServerState.Online["1"]);
        var hello = Open<RoomSayHello>();
        Until(() => hello.sayhelloword.gameObject.activeSelf);
        Assert.True(hello.exo.activeSelf);
        Assert.Equal("今天心情超好，想见到大家！", hello.sayhelloword.text);
        // The messages button stays hidden until the greeting is closed.
        Assert.False(mesBtn.activeSelf);
        hello.CloseDialog();
        PlayerLoop.Frame();
        Assert.True(mesBtn.activeSelf);

        // The first call opens the messages dialog, shows the open icon and hides the other
        // buttons and the ranking; the second call closes it and restores them.
        hut.MessageShow();
        Assert.True(hut.mestexs[1].activeSelf && !others.activeSelf && !range.activeSelf);
        PlayerLoop.Frame();
        Assert.True(mesBtn.activeSelf);
        Assert.Equal(1, dialogmanager.Instance.QueueCount());
        hut.MessageShow();
        Assert.True(hut.mestexs[0].activeSelf && others.activeSelf && range.activeSelf);
        Assert.Equal(0, dialogmanager.Instance.QueueCount());

        hut.ShareLink();
        Assert.Equal(SharePlatform.hut, Manager<GameData>.Instance.SH);
        hut.ShowPackage();
        // Both dialogs stay queued in the order they were opened, and while they are up the
        // messages button is hidden; OpenRoomUI sets its visibility directly.
        Assert.Equal(new[] { "ShareLink(Clone)", "Package(Clone)" }, dialogmanager.Instance.dialogQueue.Select(d => d.go.name));
        PlayerLoop.Frame();
        Assert.False(mesBtn.activeSelf);
        hut.OpenRoomUI(true);
        Assert.True(mesBtn.activeSelf);
        hut.OpenRoomUI(false);
        Assert.False(mesBtn.activeSelf);

        // Without a followed artist, reopening the hut UI shows a fade message and no greeting.
        ServerState.UserById(me.UserID).Artist = null;
        hut.OpenHutUI();
        Until(() => Faded() == "您还没有关注明星");
        Assert.Null(Open<RoomSayHello>());

        hut.BackToMainPage();
        Until(() => Application.loadedLevelName == "MainPage");
        // Leaving the hut puts the screen back in portrait.
        Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
        Until(() => !ServerState.Online["1"].Contains(me.UserID));
    }

    [Fact]
    public void LeavingByTheButtonClearsTheShadeAndBackActionsForTheNextVisit()
    {
        EnterHut();
        Until(() => hut.OutHut.activeSelf, 20);
        hut.BackToMainPage();
        Until(() => Application.loadedLevelName == "MainPage");
        // Leaving by the button leaves no dialog behind, so a back press on the main page reaches
        // its own exit confirmation, which is closed here without quitting.
        Assert.Equal(0, dialogmanager.Instance.QueueCount());
        Input.SetKeyDown(KeyCode.Escape);
        PlayerLoop.Frame();
        Assert.Equal("是否退出饭米粒", dialogmanager.Instance.transform.Find("CommonBox/Message").GetComponent<UILabel>().text);
        dialogmanager.Instance.CloseDialog(false);

        SceneManager.LoadScene(SceneManager.SceneType.HutDynamicBase);
        Until(() => Application.loadedLevelName == "HutDynamicBase");
        BuildHutScene();
        Until(() => hut.OutHut.activeSelf, 20);
        var hello = Open<RoomSayHello>();
        Until(() => hello.exo.activeSelf);
        hello.CloseDialog();
        PlayerLoop.Frame();
        Assert.True(mesBtn.activeSelf);
        // A tap on the sign-in figures opens the sign panel. Escape closes it and only the next
        // Escape leaves, so no back action from the first visit is left over.
        GameObject.Find("Room/Register").SendMessage("OnMouseUp");
        Assert.NotNull(Open<SignTotal>());
        Input.SetKeyDown(KeyCode.Escape);
        PlayerLoop.Frame();
        Assert.Null(Open<SignTotal>());
        Input.SetKeyDown(KeyCode.Escape);
        Until(() => Application.loadedLevelName == "MainPage");
    }

    [Fact]
    public void DailySignInCountsUpOnceADay()
    {
        var day = DateTime.Today;
        ServerState.Today = day;
        EnterHut();
        // Last signed yesterday with Count 9 and Total 20. The expected week day is 2, and 3 after
        // signing, which matches the count taken modulo seven.
        var record = ServerState.Signs[me.UserID + "@1"] = new Server.SignIn { Last = day.AddDays(-1), Count = 9, Total = 20 };
        Until(() => GlobalConst.TotalSignCount == 20, 20);
        var reg = GameObject.Find("Room/Register");
        var anim = reg.GetComponent<RegisterAnimatorComponent>();
        var frame = reg.GetComponent<RegisterController>().RegisterFrame.GetComponent<HighlightableObject>();
        Assert.Equal(2, GlobalConst.NowSignCount);
        // The boy stands 2/7 of the way from (-1, 0, 0) to his target at the origin.
        Assert.Equal(MathTool.GetPointInTwoPoint(new Vector3(-1, 0, 0), Vector3.zero, 2 / 7f), anim.BoyObj.transform.position);
        Assert.True(frame.enabled);
        Until(() => hut.OutHut.activeSelf, 20);
        // The greeting is still open after entering, so the first tap opens no sign panel; a back
        // event closes the greeting, and the next tap opens the panel.
        reg.SendMessage("OnMouseUp");
        Assert.Null(Open<SignTotal>());
        AndroidBack.Instance.OnBackEvt();
        reg.SendMessage("OnMouseUp");
        var sign = Open<SignTotal>();
        PlayerLoop.Frame();
        Assert.Equal("20", sign.allday.text);
        Func<int, bool> star = i => sign.pointtrans.GetChild(i).Find("star").gameObject.activeSelf;
        // With a week position of 2, the second day's star is lit and the third is not.
        Assert.True(star(1) && !star(2));

        // With today already recorded as signed on the server, the request is refused and the week
        // count stays 2.
        record.Last = day;
        sign.SignOneDay();
        Until(() => Faded() == "今天已经签到过了呦!");
        Assert.Equal(2, GlobalConst.NowSignCount);
        // On the next day signing succeeds: week 3 and total 21, the server record moves to Count
        // 10 and Total 21, the third star, heart and sound come on, and the frame's highlight goes
        // off.
        ServerState.Today = day.AddDays(1);
        sign.SignOneDay();
        Until(() => GlobalConst.IsSignToday);
        Assert.Equal(new[] { 3, 21, 10, 21 }, new[] { GlobalConst.NowSignCount, GlobalConst.TotalSignCount, record.Count, record.Total });
        Assert.True(star(2) && sign.redlove.activeSelf && sign.GetComponent<AudioSource>().isPlaying && !frame.enabled);
        Assert.Equal("21", sign.allday.text);
        Until(() => Faded() == null);
        var sent = Umeng.Analytics.Events.Count;
        // Once signed, a further tap is refused on the client at once, and no new analytics event
        // is sent.
        sign.SignOneDay();
        Assert.Equal("今天已经签到过了呦!", Faded());
        Assert.Equal(sent, Umeng.Analytics.Events.Count);

        // Closing the panel walks the boy on to 3/7 of the way.
        sign.CloseDialog();
        var to = MathTool.GetPointInTwoPoint(new Vector3(-1, 0, 0), Vector3.zero, 3 / 7f);
        Until(() => anim.BoyObj.transform.position == to);
        Assert.Null(Open<SignTotal>());
        Assert.Empty(PlayerLoop.Exceptions);
    }
}
