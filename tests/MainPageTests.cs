/*
 * Drives the main page, its carousels, menus, page switchers, guides and analytics hooks through a
 * scene test harness. Each test builds its own objects with Go and Add and wires the Inspector
 * fields by hand. It then steps frames with Frame, Frames or Until and asserts on transforms,
 * widget state, the analytics event log and the pop-ups under dialogmanager. MainPage must run
 * before tests that need the loading prefabs, the launched boot scene or a stored user, and tests
 * that show pop-ups read them back through FadeMessage and Box.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static UnityEngine.PlayerLoop;
using Method = PageAnimation.OpenDialogMethod;

public class MainPageTests : SceneTest
{
    static GameObject Go(string name, GameObject parent = null) { return Child(parent, name); }

    static T Add<T>(string name, GameObject parent = null) where T : Component { return Go(name, parent).AddComponent<T>(); }

    static Vector3 Pos(Component c) { return c.transform.localPosition; }

    /// <summary>
    /// Passes only if the actual local position lies strictly less than within from expected, in
    /// straight-line distance. The default of 2 units absorbs the end of a glide that is still
    /// settling.
    /// </summary>
    static void Near(Vector3 expected, Component c, float within = 2f) { Near(expected, Pos(c), within); }

    static void Near(Vector3 expected, Vector3 actual, float within) { Assert.True(Vector3.Distance(expected, actual) < within, expected + " != " + actual); }

    /// <summary>
    /// Feeds a drag delta and then the drag end through SendMessage, so the component under test
    /// handles both just as it would from input.
    /// </summary>
    static void Swipe(Component c, float x, float y)
    {
        c.SendMessage("OnDrag", new Vector2(x, y));
        c.SendMessage("OnDragEnd");
    }

    /// <summary>The loading overlays in Resources, the boot scene at "Login", then the main page's ScriptsManager (beside MainRoot) with its Inspector fields.</summary>
    static MainPageManager MainPage(bool user = false)
    {
        // Each loading type gets a prefab at "Loading/<type name>" with an "Anim" child carrying a
        // UITexture and that component. The `as` cast yields null for a type that is not a
        // HomeUILoading, so only those get their counters and loopRect set.
        foreach (var type in new[] { typeof(HomeUILoading), typeof(LiveUILoading) })
        {
            var anim = Go("Anim");
            anim.transform.SetParent(Resources.NewPrefab("Loading/" + type.Name).transform, false);
            anim.AddComponent<UITexture>();
            var home = anim.AddComponent(type) as HomeUILoading;
            if (home) { home.aimMaxCont = home.Sotp = 10; home.loopRect = new Vector2(6, 9); }
        }
        Launch();
        if (user) StoreUser();
        var m = Add<MainPageManager>("ScriptsManager");
        m.MainRoot = Go("MainRoot");
        m.miantex = Add<UITexture>("miantex");
        // Starts at zero so M2 can wait for a fade that brings it up to 1.
        m.miantex.alpha = 0f;
        m.peopleslider = Add<UISlider>("PeopleSlider", m.MainRoot);
        m.precentname = Add<UILabel>("Precent", m.MainRoot);
        return m;
    }

    static string User { get { return Manager<UserDao>.Instance.GetAutoUser().UserID; } }

    static string FadeMessage()
    {
        // Takes the last label whose parent is named "FadeOutMessage", so with several messages
        // the newest wins. It returns null while none exists, which makes the Until checks on it
        // simply keep waiting.
        var label = dialogmanager.Instance.GetComponentsInChildren<UILabel>().LastOrDefault(l => l.transform.parent.name == "FadeOutMessage");
        return label == null ? null : label.text;
    }

    /// <summary>
    /// Find returns null until a "CommonBox" child exists under the dialog manager.
    /// </summary>
    static Transform Box() { return dialogmanager.Instance.transform.Find("CommonBox"); }

    [Fact]
    public void M1_OnlineCounterGrowsEvery240SecondsWithSliderAndColourBand()
    {
        // Totalpeople is seeded at 50, and the next frame must add between 1 and 9. The label
        // shows the new count and the slider shows it over 200, so a count of 55 gives 0.275. In
        // the 51–59 range the label is green.
        var m = MainPage();
        var data = Manager<GameData>.Instance;
        data.Totalpeople = 50;
        Frame();
        int n = data.Totalpeople;
        Assert.InRange(n, 51, 59);
        Assert.Equal(n.ToString(), m.precentname.text);
        Assert.Equal(n / 200f, m.peopleslider.value, 4);
        Assert.Equal((Color)new Color32(26, 162, 132, 255), m.precentname.color);
        data.Totalpeople = 170;
        // The count must stay at 170 through Frame(238f) and move only after Frame(3f), so growth
        // needs more than the first 238. At 171–179 the label turns magenta.
        Frame(238f);
        Assert.Equal(170, data.Totalpeople);
        Frame(3f);
        Assert.InRange(data.Totalpeople, 171, 179);
        Assert.Equal((Color)new Color32(207, 33, 137, 255), m.precentname.color);
    }

    [Fact]
    public void M2_IntoHutCountsWaitsFadesAndLoadsTheHut()
    {
        var m = MainPage();
        Umeng.Analytics.Events.Clear();
        // IntoHut must log the hut click at once. MainRoot must survive 42 frames with no
        // TweenAlpha yet, then be destroyed within 0.2. miantex must fade fully in within 1.1, and
        // the "HutDynamicBase" scene must load last.
        m.IntoHut();
        Assert.Contains("Event HutStarBtnClick", Umeng.Analytics.Events);
        Frames(42);
        Assert.True(m.MainRoot);
        Assert.Null(m.miantex.GetComponent<TweenAlpha>());
        Until(() => !m.MainRoot, 0.2f);
        Until(() => m.miantex.alpha == 1f, 1.1f);
        Until(() => Application.loadedLevelName == "HutDynamicBase", 30f);
    }

    [Fact]
    public void M3_OpenLiveLoadsLiveAndNewStarIsUnderConstruction()
    {
        var m = MainPage();
        m.NewStar();
        Assert.Equal("此星球正在建设中", FadeMessage());
        // MainRoot is checked straight after OpenLive returns, so it must be gone before any frame
        // runs.
        m.OpenLive();
        Assert.False(m.MainRoot);
        Until(() => Application.loadedLevelName == "Live", 30f);
    }

    [Fact]
    public void M4_ArtistMoodOrTheServersRefusalPopsUp()
    {
        MainPage(true);
        var scroll = Add<MainPageScroll>("PlanetScroll");
        // With no artist on the stored user, the request must end in the fade message expected for
        // that case. Once the server-side user has "EXO", the message must equal that artist's
        // Mood.
        scroll.Requestarits();
        Until(() => FadeMessage() == "您还没有关注明星");
        ServerState.UserById(User).Artist = "EXO";
        scroll.Requestarits();
        Until(() => FadeMessage() == ServerState.Artists.Find(a => a.Name == "EXO").Mood);
    }

    /// <summary>n carousel items step apart on the diagonal, each with its "pos"/"Tip" children.</summary>
    static GameObject[] Items(Component carousel, int n, float step, Type item)
    {
        // With step 300 the items sit at (0,0), (300,300) and (600,600). Each item gets a "pos"
        // child with a "Tip" inside, which the carousels show or hide.
        return Enumerable.Range(0, n).Select(i =>
        {
            var go = Go("Item" + i, carousel.gameObject);
            go.transform.localPosition = new Vector3(step * i, step * i);
            Go("Tip", Go("pos", go));
            if (item != null) go.AddComponent(item);
            return go;
        }).ToArray();
    }

    [Fact]
    public void M5_CarouselsDragGlideAndSnapToTheNextPlanet()
    {
        var scroll = Add<MainPageScroll>("PlanetScroll");
        scroll.ObaObj = Go("Oba");
        var planets = Items(scroll, 3, 300, typeof(MainPageItem));
        Frame();
        // The first OnDrag of -60 plus the -60 inside Swipe adds up to -120 in total. That is
        // enough to snap forward one planet, which shifts every item by (-300,-300) and centres
        // item 1.
        planets[1].SendMessage("OnPress", true);
        Frame();
        planets[1].SendMessage("OnDrag", new Vector2(-60, 0));
        Frame();
        Swipe(planets[1].transform, -60, 0);
        planets[1].SendMessage("OnPress", false);
        Frames(150);
        Near(new Vector3(-300, -300), planets[0].transform);
        Near(Vector3.zero, planets[1].transform);
        Near(new Vector3(300, 300), planets[2].transform);
        // Only the centred planet's Tip is hidden. ObaObj is parked at x 130 with y between -395
        // and -380.
        Assert.Equal(new[] { true, false, true }, planets.Select(p => p.transform.Find("pos/Tip").gameObject.activeSelf));
        Assert.Equal(130f, Pos(scroll.ObaObj.transform).x);
        Assert.InRange(Pos(scroll.ObaObj.transform).y, -395f, -380f);

        var t = Add<Try>("Try");
        t.ObaObj = Go("Oba2");
        var panels = Items(t, 3, 400, typeof(UIPanel));
        Frame();
        t.Press(true);
        Frame();
        // A -150 drag on a 400-step carousel must still advance one slot. The centred panel gets
        // depth 6 and the others 3, and ObaBackPos must leave ObaObj within 0.01 of (147,-470).
        t.Drag(new Vector2(-150, 0));
        t.Press(false);
        t.ObaBackPos();
        Frames(150);
        Near(new Vector3(-400, -400), panels[0].transform);
        Near(Vector3.zero, panels[1].transform);
        Assert.Equal(new[] { 3, 6, 3 }, panels.Select(p => p.GetComponent<UIPanel>().depth));
        Near(new Vector3(147, -470), t.ObaObj.transform, 0.01f);

        var now = Add<MainPageNow>("Now");
        var two = Items(now, 2, 400, null);
        Frame();
        now.Press(true);
        Frame();
        // A -100 drag advances the two-item carousel so item 1 sits at the origin. The later +330
        // drag goes back, putting item 0 at the origin and item 1 at (400,400).
        now.Drag(new Vector2(-100, 0));
        now.Press(false);
        Frames(100);
        Near(new Vector3(-400, -400), two[0].transform);
        Near(Vector3.zero, two[1].transform);
        now.Press(true);
        Frame();
        now.Drag(new Vector2(330, 0));
        now.Press(false);
        Frames(100);
        Near(Vector3.zero, two[0].transform);
        Near(new Vector3(400, 400), two[1].transform);
    }

    [Fact]
    public void M5_ASlowDragStillSnapsTheTwoPlanetCarousel()
    {
        var now = Add<MainPageNow>("Now");
        var two = Items(now, 2, 400, null);
        Frame();
        now.Press(true);
        // Three hundred drags of -0.3, one per frame, total only -90. The carousel must still snap
        // forward to item 1 after release.
        for (int i = 0; i < 300; i++) { Frame(); now.Drag(new Vector2(-0.3f, 0)); }
        now.Press(false);
        Frames(100);
        Near(new Vector3(-400, -400), two[0].transform);
        Near(Vector3.zero, two[1].transform);
    }

    static GameObject Prefab(string path, Method method)
    {
        // Each prefab gets a UIPanel, whose alpha the fade check reads, and a PageAnimation set to
        // the given open method.
        var prefab = Resources.NewPrefab(path);
        prefab.AddComponent<UIPanel>();
        prefab.AddComponent<PageAnimation>().DialogMethod = method;
        return prefab;
    }

    [Fact]
    public void M6_MenuFoldsAndPagesOpenFlyFadeAndClose()
    {
        MainPage();
        var list = Add<MainPageList>("List");
        var bg = Add<UISprite>("bglong");
        bg.height = 520;
        list.bglong = bg.gameObject;
        list.bgshort = Go("bgshort");
        list.Menu = Go("Menu");
        // The first Show must shrink bglong from 520 to 110 within 30 frames and hide Menu. The
        // second Show must reactivate Menu at once and restore 520 within 20 frames.
        list.Show();
        Frames(30);
        Assert.Equal(110, bg.height);
        Assert.False(list.Menu.activeSelf);
        list.Show();
        Assert.True(list.Menu.activeSelf);
        Frames(20);
        Assert.Equal(520, bg.height);
        // longclick must swap to bgshort within 20 frames, and ShortClick must swap back at once.
        list.longclick();
        Frames(20);
        Assert.False(bg.gameObject.activeSelf);
        Assert.True(list.bgshort.activeSelf);
        list.ShortClick();
        Assert.True(bg.gameObject.activeSelf && !list.bgshort.activeSelf);

        var page = Add<PageChange>("Page");
        page.gameObject.AddComponent<PageAnimation>().DialogMethod = Method.NULL;
        page.nextpage = Prefab("Pages/Next", Method.NORMAL);
        page.flyobj = Prefab("Pages/Fly", Method.FLY);
        page.fadeobj = Prefab("Pages/Fade", Method.FADE);
        // The three opens must queue exactly three dialogs in call order, NORMAL then FLY then
        // FADE. After 35 frames the page has slid to (-720,0), the first two dialogs rest at the
        // origin, the second has alpha 1 and the third has unit scale.
        page.OpenDialog();
        page.OpenFly();
        page.OpenFade();
        var opened = dialogmanager.Instance.dialogQueue.Select(d => d.go.transform).ToArray();
        Assert.Equal(3, opened.Length);
        Frames(35);
        Assert.Equal(new Vector3(-720, 0), Pos(page));
        Assert.Equal(Vector3.zero, Pos(opened[0]));
        Assert.Equal(Vector3.zero, Pos(opened[1]));
        Assert.Equal(1f, opened[1].GetComponent<UIPanel>().alpha);
        Assert.Equal(Vector3.one, opened[2].localScale);
        // Closing must destroy only the most recently opened dialog, which leaves 2 in the queue.
        page.CloaseDialog();
        Frames(20);
        Assert.False(opened[2]);
        Assert.Equal(2, dialogmanager.Instance.QueueCount());
    }

    [Fact]
    public void M6_DragSwitchesPressedButtonAndResizers()
    {
        var a = Add<DragSwitchPage>("PageA");
        var b = Add<DragSwitchPage>("PageB");
        b.transform.localPosition = new Vector3(720, 0);
        a.DirectRight = false;
        a.nextPage = b;
        b.nextPage = a;
        foreach (var p in new[] { a, b })
        {
            p.page = Go("Content", p.gameObject);
            // Each page tweens from its own start to 720 units left of it over 0.5. The tween
            // starts disabled so that only a swipe plays it.
            p.selfTween = p.gameObject.AddComponent<TweenPosition>();
            p.selfTween.from = Pos(p);
            p.selfTween.to = Pos(p) - new Vector3(720, 0);
            p.selfTween.duration = 0.5f;
            p.selfTween.enabled = false;
        }
        // On page A, with DirectRight false, a rightward swipe must leave it in place. A leftward
        // swipe must hide A's content on the next frame, and by 20 frames A must sit at (-720,0),
        // B at the origin and both contents must be shown again.
        Swipe(a, 40, 5);
        Frames(20);
        Assert.Equal(Vector3.zero, Pos(a));
        Swipe(a, -40, 5);
        Frame();
        Assert.False(a.page.activeSelf);
        Frames(20);
        Assert.True(a.page.activeSelf && b.page.activeSelf);
        Assert.Equal(new Vector3(-720, 0), Pos(a));
        Assert.Equal(Vector3.zero, Pos(b));
        // A rightward swipe on B must return both pages to their start positions.
        Swipe(b, 40, -5);
        Frames(20);
        Assert.Equal(Vector3.zero, Pos(a));
        Assert.Equal(new Vector3(720, 0), Pos(b));

        var sw = Add<DragSwitchScroll>("Switch");
        var bar = sw.scrollBar = Add<UIScrollBar>("Bar");
        bar.value = 0f;
        // An upward swipe of 40 must drive the bar to 1 within 2, and the matching downward swipe
        // must drive it back to 0.
        Swipe(sw, 5, 40);
        Until(() => bar.value == 1f, 2f);
        Swipe(sw, 5, -40);
        Until(() => bar.value == 0f, 2f);

        var button = Add<ButtonOutIn>("Button");
        button.SendMessage("OnPress", true);
        Frame();
        Assert.Equal(Vector3.one * 1.3f, button.transform.localScale);
        button.SendMessage("OnPress", false);
        Frame();
        Assert.Equal(Vector3.one, button.transform.localScale);

        // An orthographic size of 5 gives a view 10 units tall. The 200×100 sprite uses Unity's
        // default 100 pixels per unit, so it is 2×1 units.
        var cam = Add<Camera>("Main Camera");
        cam.tag = "MainCamera";
        cam.orthographicSize = 5f;
        var sprite = Sprite.Create(new Texture2D(200, 100), new Rect(0, 0, 200, 100), new Vector2(0.5f, 0.5f));
        Func<Type, Vector3> resized = type =>
        {
            var go = Go(type.Name);
            go.AddComponent<SpriteRenderer>().sprite = sprite;
            go.AddComponent(type);
            Frame();
            return go.transform.localScale;
        };
        // HeightResize scales y by 10/1 to fill the height. The widths give 2.8125 × 2 = 5.625,
        // which is 0.5625 of the 10-unit height, and SpriteResizer applies both axes.
        Assert.Equal(new Vector3(1, 10, 1), resized(typeof(HeightResize)));
        Near(new Vector3(2.8125f, 1, 1), resized(typeof(WidthResize)), 0.001f);
        Near(new Vector3(2.8125f, 10, 1), resized(typeof(SpriteResizer)), 0.001f);
    }

    [Fact]
    public void M11_NoticeAndBoardCheckerOfferTheHutWhenCardsWait()
    {
        MainPage(true);
        // Only the label named "out" must show the stored notice and stay active, while the one
        // named "room" must end up inactive.
        PlayerPrefs.SetString("notice", "今晚停服维护");
        var outside = Add<UILabel>("out");
        outside.gameObject.AddComponent<NoticeShower>();
        var room = Add<UILabel>("room");
        room.gameObject.AddComponent<NoticeShower>();
        Frame();
        Assert.Equal("今晚停服维护", outside.text);
        Assert.True(outside.gameObject.activeSelf);
        Assert.False(room.gameObject.activeSelf);

        Go("BoardChecker").AddComponent<BoardChecker>();
        // With no boards waiting, no box may appear for 5. Once the server gives the user 2
        // boards, a fresh checker must open the box, and its OK button must log the same hut click
        // as IntoHut.
        RunUntil(() => false, 5f);
        Assert.Null(Box());
        ServerState.Lottery.Of(User).Boards = 2;
        Go("BoardChecker").AddComponent<BoardChecker>();
        Until(() => Box() != null);
        Assert.Equal("获得新名牌啦！", Box().Find("Message").GetComponent<UILabel>().text);
        Umeng.Analytics.Events.Clear();
        Box().Find("BtnOk").SendMessage("OnClick");
        Assert.Contains("Event HutStarBtnClick", Umeng.Analytics.Events);
    }

    [Fact]
    public void L9_IntroPlaysClicksStepThroughPagesAndTutorialsAreRemembered()
    {
        // Each page is a PageAnimation in the login mode with an inactive "Text" label child. A
        // page counts as shown once that label is active at alpha 1.
        Func<string, GameObject, GameObject> page = (name, parent) =>
        {
            var anim = Add<PageAnimation>(name, parent);
            anim.DialogMethod = Method.lOGIN;
            var text = Add<UILabel>("Text", anim.gameObject).gameObject;
            text.SetActive(false);
            return text;
        };
        var loginText = page("LoginPage", null);
        var guide = Add<UITexture>("Guide");
        var manager = guide.gameObject.AddComponent<GuideManager>();
        manager.StarParent = Go("StarParent", guide.gameObject);
        manager.Star = Go("Star", manager.StarParent);
        var font = Add<FontAni>("Font", guide.gameObject);
        var texts = Enumerable.Range(0, 3).Select(i => page("Page" + i, font.gameObject)).ToArray();
        Func<GameObject, bool> shown = go => go.activeSelf && go.GetComponent<UILabel>().alpha == 1f;
        // The first page's text must appear within 5, with StarParent at the origin and the guide
        // texture on "LoginAni/Login023". FirstClick moves to the second page and hides the first,
        // while ThirdClick reaches the login page.
        Until(() => shown(texts[0]), 5f);
        Assert.Equal(Vector3.zero, Pos(manager.StarParent.transform));
        Assert.Equal("LoginAni/Login023", guide.mainTexture.name);
        font.FirstClick();
        Until(() => shown(texts[1]) && !texts[0].activeSelf, 3f);
        font.ThirdClick();
        Until(() => shown(loginText), 3f);

        for (int launch = 0; launch < 2; launch++)
        {
            // On the first pass the guides, the hut guide and LoginPoint must be shown. After the
            // clicks and the drag they must all be hidden, and the second pass expects them hidden
            // from the start, so what the first pass recorded must outlive Reset(Persistent).
            Reset(Persistent);
            var holder = Go("MainGuideRoot");
            var main = Add<TutorialShower>("MainGuide", holder);
            var hut = Add<TutorialShower>("HutGuide");
            var point = Go("LoginPoint");
            point.SetActive(false);
            Add<TutorialShower>("LoginGuideFirst").LoginPoint = point;
            var end = Add<TutorialShower>("LoginGuideEnd");
            end.LoginPoint = point;
            Frames(30);
            Assert.Equal(launch == 0, holder.activeSelf);
            Assert.Equal(launch == 0, hut.gameObject.activeSelf);
            Assert.Equal(launch == 0, point.activeSelf);
            if (launch > 0) break;
            main.SendMessage("OnClick");
            hut.SendMessage("OnDrag", new Vector2(30, 0));
            end.SendMessage("OnClick");
            Assert.False(holder.activeSelf || hut.gameObject.activeSelf || point.activeSelf);
        }
    }

    [Fact]
    public void B7_AnalyticsReachUmengAndTheJavaAgents()
    {
        var events = Umeng.Analytics.Events;
        events.Clear();
        AndroidJavaObject.Calls.Clear();
        // Launch must open with start and resume events carrying the key and
        // ServerURL.UmengChanel, and must call the update agent. A pause, a resume and a quit must
        // log exactly onPause, onResume and onKillProcess in that order.
        Launch();
        string start = "UMENG_APP_KEY " + ServerURL.UmengChanel;
        Assert.Equal(new[] { "StartWithAppKeyAndChannelId " + start, "onResume " + start }, events.Take(2));
        Assert.Contains("com.umeng.update.UmengUpdateAgent.update", AndroidJavaObject.Calls);
        events.Clear();
        SetPause(true);
        SetPause(false);
        Application.Quit();
        Assert.Equal(new[] { "onPause ", "onResume " + start, "onKillProcess " }, events);

        events.Clear();
        // CountSDK must log its start, its config update and two sign-ins on the first frame.
        // EventSomething adds three custom events, and that whole sequence must be the full event
        // log.
        var sdk = Add<CountSDK>("CountSDK");
        Frame();
        sdk.EventSomething();
        Assert.Equal(new[] { "StartWithAppKeyAndChannelId YOUR_UMENG_APP_KEY App Store", "UpdateOnlineConfig ", "ProfileSignIn playerID",
            "ProfileSignIn playerID WB", "Event Forward", "Event player_dead level1", "Event purchase {book=3}" }, events);
        // A click on the feedback object must call the feedback agent's startFeedbackActivity.
        Add<UserFB>("Feedback").SendMessage("OnClick");
        Assert.Contains("com.umeng.fb.FeedbackAgent.startFeedbackActivity", AndroidJavaObject.Calls);
    }
}
