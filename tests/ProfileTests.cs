/*
 * Tests the profile header, the profile editor panel, the photo album, pinch zoom and head
 * clipping, each built in code as the scene holds it and run against the simulated server. SignIn
 * stores a registered user and relaunches so auto-login reaches the main page. Header,
 * PanelPrefab, PhotoPage and Clipper assemble the components with the child names and fields they
 * use. Images holds three small image files that tests write into the server's or the phone's
 * folders.
 */
using System;
using System.IO;
using System.Linq;
using com.drarivel.medialist;
using UnityEngine;
using Xunit;

public class ProfileTests : SceneTest
{
    // Real 3x2 PNG, 5x4 JPEG and 2x6 PNG files.
    static readonly byte[][] Images = new[]
    {
        "iVBORw0KGgoAAAANSUhEUgAAAAMAAAACCAIAAAASFvFNAAAAEElEQVR42mP4z8AAQQxwFgBB0gX7b/EWxwAAAABJRU5ErkJggg==",
        "/9j/2wBDAAEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQEBAQH/wAALCAAEAAUBAREA/8QAJgABAAAAAAAAAAAAAAAAAAAAABABAAAAAAAAAAAAAAAAAAAAAP/aAAgBAQAAPwA//9k=",
        "iVBORw0KGgoAAAANSUhEUgAAAAIAAAAGCAIAAABmRdhlAAAAD0lEQVR42mNgaGAAIcIUAH4qBgFIkVucAAAAAElFTkSuQmCC",
    }.Select(Convert.FromBase64String).ToArray();

    /// <summary>
    /// Resets input before the base teardown so the Escape key set in M8 does not carry over.
    /// </summary>
    public override void Dispose() { Input.ResetInputAxes(); base.Dispose(); }

    static T Add<T>(GameObject parent, string name) where T : Component { return Child(parent, name).AddComponent<T>(); }

    /// <summary>
    /// Created inactive, so components added afterwards stay idle until the caller activates the
    /// object.
    /// </summary>
    static GameObject Inactive(GameObject parent, string name)
    {
        var go = Add<Transform>(parent, name).gameObject;
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// True when any label under the dialog manager shows exactly this text.
    /// </summary>
    static bool Shown(string msg) { return dialogmanager.Instance.GetComponentsInChildren<UILabel>().Any(l => l.text == msg); }

    /// <summary>A registered user stored and signed in by the auto-login at launch, on the main page.</summary>
    Server.User SignIn()
    {
        Launch();
        var meta = StoreUser();
        Relaunch();
        Until(() => Application.loadedLevelName == "MainPage");
        return ServerState.UserById(meta.UserID);
    }

    /// <summary>The main page's profile header as the scene holds it.</summary>
    static OpenPersonalInfo Header(GameObject panel = null)
    {
        // The header is built inactive and activated once its fields are wired. The panel is
        // needed only when a test clicks the header.
        var go = Inactive(null, "PersonalInfo");
        go.AddComponent<UITexture>();
        var h = go.AddComponent<OpenPersonalInfo>();
        h.Nickname = Add<UILabel>(go, "Nickname");
        h.Call = Add<UILabel>(go, "Call");
        h.Horoscope = Add<UISprite>(go, "Horoscope");
        h.PersonalInfoPanel = panel;
        go.SetActive(true);
        return h;
    }

    /// <summary>The profile panel prefab: "ScriptsManager" and the editor with its two pickers.</summary>
    static GameObject PanelPrefab()
    {
        // Each text input sits on a child named Input under an inactive holder, and both pickers
        // start inactive. Xz and CallItem are the prefabs that fill the picker grids.
        var panel = Resources.NewPrefab("UI/PersonalInfo");
        Add<PersonalInfoManager>(panel, "ScriptsManager");
        var ani = Add<PersonalInfoAniManager>(panel, "Info");
        ani.NicknameLabel = Add<UILabel>(ani.gameObject, "Nickname");
        ani.NicknameInput = Add<UIInput>(Inactive(ani.gameObject, "NicknameInput"), "Input");
        ani.SignLabel = Add<UILabel>(ani.gameObject, "Sign");
        ani.SignInput = Add<UIInput>(Inactive(ani.gameObject, "SignInput"), "Input");
        ani.Star = Add<UISprite>(ani.gameObject, "Star");
        ani.Star.gameObject.AddComponent<UIButton>();
        ani.Call = Add<UILabel>(ani.gameObject, "Call");
        ani.StarSelect = Inactive(ani.gameObject, "StarSelect");
        ani.StarGrid = Add<UIGrid>(Add<UIPanel>(ani.StarSelect, "Scroll").gameObject, "Grid");
        ani.CallsSelect = Inactive(ani.gameObject, "CallsSelect");
        ani.CallGrid = Add<UIGrid>(Add<UIPanel>(ani.CallsSelect, "Scroll").gameObject, "Grid");
        var xz = Resources.NewPrefab("UI/Xz");
        Add<UILabel>(xz, "Label");
        xz.AddComponent<UISprite>();
        xz.AddComponent<ChangeClick>().PressShow = Inactive(xz, "Press");
        ani.XzPrefab = xz;
        var call = Resources.NewPrefab("UI/CallItem");
        call.AddComponent<UILabel>();
        call.AddComponent<ChangeClick>().PressShow = Inactive(call, "Press");
        ani.CallPrefab = call;
        return panel;
    }

    [Fact]
    public void M7_HeaderShowsTheSignedInUserElseTheServersMessage()
    {
        var me = SignIn();
        // These details are set on the server after sign-in; the header created next fetches them.
        me.Detail["attribute"] = "暖男";
        me.Detail["horoscope"] = "xz5";
        Directory.CreateDirectory(Path.Combine(ServerState.DataDir, "img"));
        File.WriteAllBytes(Path.Combine(ServerState.DataDir, "img", "a.png"), Images[0]);
        me.Avatar = "http://resource.service.example:8084/img/a.png";

        var h = Header();
        Until(() => h.GetComponent<UITexture>().mainTexture != null);
        Assert.Equal(new[] { me.Nickname, "暖男", "xz5" }, new[] { h.Nickname.text, h.Call.text, h.Horoscope.spriteName });
        // The header stores the avatar URL under Head and shows the 3-pixel-wide image.
        Assert.Equal(me.Avatar, PlayerPrefs.GetString("Head"));
        Assert.Equal(3, h.GetComponent<UITexture>().mainTexture.width);

        // With its tokens cleared, the user's next request is refused: the server's message is
        // shown and no avatar loads.
        me.Tokens.Clear();
        h = Header();
        Until(() => Shown("token无效，请重新登录"));
        Assert.Null(h.GetComponent<UITexture>().mainTexture);
    }

    [Fact]
    public void M8_ProfilePanelEditsAreSavedAndShownInTheHeader_OtherUsersOpenTheirs()
    {
        // The other user is registered before SignIn, so the stored user is me.
        var other = ServerState.UserById(Register().UserID);
        var me = SignIn();
        var prefab = PanelPrefab();
        var h = Header(prefab);
        Until(() => h.Nickname.text == me.Nickname);
        // A new user starts with the call 属性 and horoscope xz1.
        Assert.Equal(new[] { "属性", "xz1" }, new[] { h.Call.text, h.Horoscope.spriteName });

        h.SendMessage("OnClick");
        var ani = dialogmanager.Instance.GetComponentInChildren<PersonalInfoAniManager>();
        Until(() => ani.NicknameLabel.text == me.Nickname);
        // Deselecting each input commits its value; one frame later the label shows the new
        // nickname.
        ani.NicknameClick();
        ani.NicknameInput.value = "小明";
        ani.NicknameInput.isSelected = false;
        ani.SignClick();
        ani.SignInput.value = "今天好开心";
        ani.SignInput.isSelected = false;
        PlayerLoop.Frame();
        Assert.Equal("小明", ani.NicknameLabel.text);

        // The constellation picker holds 12 items. Choosing index 4 closes the picker and saves
        // xz5 together with the edited nickname and sign.
        ani.ConstellationPage();
        Assert.Equal(12, ani.StarGrid.transform.childCount);
        ani.StarGrid.GetChild(4).SendMessage("OnClick");
        Assert.False(ani.StarSelect.activeSelf);
        Until(() => h.Horoscope.spriteName == "xz5" && me.Nickname == "小明");
        Assert.Equal("今天好开心", me.Detail["sign"]);
        Assert.Equal("小明", h.Nickname.text);

        // The call picker holds 10 items, and index 3 is 暖男.
        ani.CallPage();
        Assert.Equal(10, ani.CallGrid.transform.childCount);
        ani.CallGrid.GetChild(3).SendMessage("OnClick");
        Until(() => h.Call.text == "暖男" && (string)me.Detail["attribute"] == "暖男");
        // After a frame both picker grids are emptied.
        PlayerLoop.Frame();
        Assert.Equal(0, ani.StarGrid.transform.childCount + ani.CallGrid.transform.childCount);

        // Escape closes the panel.
        Input.SetKeyDown(KeyCode.Escape);
        Until(() => !ani);

        // Another user's avatar opens the same panel prefab, filled with that user's data.
        var item = Add<OtherPersonalInfoManager>(null, "Avatar");
        item.Uid = other.Id;
        item.OtherPersonalInfo = prefab;
        item.SendMessage("OnClick");
        ani = dialogmanager.Instance.GetComponentInChildren<PersonalInfoAniManager>();
        Until(() => ani.NicknameLabel.text == other.Nickname);
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void M9_ScannedImagesBecomeThumbnailsOnThePhotoPage()
    {
        Boot.BuildScene();
        var folder = Path.Combine(MediaListJson.MediaFolder, "DCIM");
        Directory.CreateDirectory(folder);
        // The JPEG is named p1.jpg and the PNGs p0 and p2.
        for (int i = 0; i < 3; i++) File.WriteAllBytes(Path.Combine(folder, "p" + i + (i == 1 ? ".jpg" : ".png")), Images[i]);
        // The plugin stays inactive until its source list is set.
        var scan = Inactive(null, "MediaListPlugin");
        var plugin = scan.AddComponent<MediaListPlugin>();
        plugin.srcList = scan.AddComponent<MediaList>();
        scan.SetActive(true);
        Until(() => { lock (plugin) return Manager<GameData>.Instance.ImageDictionary.Count == 3; }); // filled on pool threads under this lock

        var page = PhotoPage();
        Until(() => page.ImageGrid.transform.childCount == 3 && page.ImageGrid.GetComponentsInChildren<UITexture>().All(t => t.mainTexture));
        var sizes = page.ImageGrid.GetComponentsInChildren<UITexture>().Select(t => t.mainTexture.width + "x" + t.mainTexture.height);
        // Sorted so the three thumbnail sizes compare regardless of load order.
        Assert.Equal(new[] { "2x6", "3x2", "5x4" }, sizes.OrderBy(s => s));
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void M9_AnImageThatCannotBeReadIsAnsweredAsAnError()
    {
        var folder = Path.Combine(MediaListJson.MediaFolder, "DCIM");
        Directory.CreateDirectory(folder);
        File.WriteAllBytes(Path.Combine(folder, "p0.png"), Images[0]);
        var list = Add<MediaList>(null, "MediaList");
        PlayerLoop.Frame();
        int err = 0;
        using (new FileStream(Path.Combine(folder, "p0.png"), FileMode.Open, FileAccess.Read, FileShare.None)) // held by another app
        {
            // The callback gets -1 as its error code while the file cannot be opened; the wait
            // stays inside the using block so the file is held throughout.
            list.getImageItemsAsync(null, folder, (o, e, items) => items[0].getThumbnailAsync((item, e2, data) => err = e2));
            Until(() => err != 0);
        }
        Assert.Equal(-1, err);
    }

    /// <summary>The album dialog: a clipped scrolling panel with a 4-wide grid of 180 px cells, then the manager.</summary>
    static PhotoPageManager PhotoPage()
    {
        // The scroll panel clips to 720 by 1000, and the grid places 4 cells of 180 a line.
        var prefab = Resources.NewPrefab("UI/PhotoPage");
        var scroll = Add<UIPanel>(prefab, "Scroll");
        var m = Add<PhotoPageManager>(prefab, "Manager");
        m.ImageListPanel = scroll;
        m.ImageListPanel.gameObject.AddComponent<UIScrollView>();
        m.ImageListPanel.clipping = UIDrawCall.Clipping.SoftClip;
        m.ImageListPanel.SetRect(270, -400, 720, 1000);
        m.ImageGrid = Add<UIGrid>(m.ImageListPanel.gameObject, "Grid");
        m.ImageGrid.maxPerLine = 4;
        m.ImageGrid.cellWidth = m.ImageGrid.cellHeight = 180;
        var thumb = Resources.NewPrefab("UI/Thumb");
        thumb.AddComponent<UITexture>();
        thumb.AddComponent<SelectedHead>();
        m.ImageObj = thumb;
        // OpenDialog returns the opened instance, and the manager is found inside it.
        return dialogmanager.Instance.OpenDialog(prefab).GetComponentInChildren<PhotoPageManager>();
    }

    [Fact]
    public void M9_PhotoPageMakes28ThumbnailsThen4MoreEachTimeTheLastComesIntoView()
    {
        Launch();
        // Forty identical 3x2 entries.
        for (int i = 0; i < 40; i++) Manager<GameData>.Instance.ImageDictionary[new ImageItem(null) { id = "i" + i, width = 3, height = 2 }] = Images[0];
        var page = PhotoPage();
        // Only 28 thumbnails, 7 rows of 4, are made at first, and more frames add none. The 28th
        // starts inactive.
        Until(() => page.ImageGrid.transform.childCount == 28, 20);
        PlayerLoop.Frames(30);
        Assert.Equal(28, page.ImageGrid.transform.childCount);
        Assert.False(page.ImageGrid.GetChild(27).gameObject.activeSelf);

        // Dragging up 800 brings the last row into view: 4 more are made, the 28th becomes active
        // and the first is deactivated. Dragging back reactivates the first.
        page.ImageListPanel.SendMessage("OnDrag", new Vector2(0, 800));
        Until(() => page.ImageGrid.transform.childCount == 32);
        PlayerLoop.Frames(3);
        Assert.True(page.ImageGrid.GetChild(27).gameObject.activeSelf);
        Assert.False(page.ImageGrid.GetChild(0).gameObject.activeSelf);
        page.ImageListPanel.SendMessage("OnDrag", new Vector2(0, -800));
        PlayerLoop.Frame();
        Assert.True(page.ImageGrid.GetChild(0).gameObject.activeSelf);
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void M9_PinchZoomStaysWithinHalfAndTwice()
    {
        // Multi-touch starts off; the pinch turns it on and disables the scroll view.
        var root = Add<UICamera>(null, "UI Root");
        root.allowMultiTouch = false;
        var view = Add<UIScrollView>(root.gameObject, "ScrollView");
        var image = Add<ImageScale>(Add<Transform>(view.gameObject, "Center").gameObject, "Image");
        image.gameObject.AddComponent<BoxCollider>();
        Func<float> scale = () => image.transform.localScale.x;
        // Two touches mirrored about x 360, 2d apart.
        Action<float> pinch = d => Input.touches = new[]
        {
            new Touch { position = new Vector2(360 - d, 640), phase = TouchPhase.Moved },
            new Touch { position = new Vector2(360 + d, 640), phase = TouchPhase.Moved },
        };
        // The gap widens from 200 to 1380, but scale stops at 2.
        for (int i = 0; i < 60; i++) { pinch(100 + i * 10); PlayerLoop.Frame(); }
        Assert.True(root.allowMultiTouch);
        Assert.False(view.enabled);
        Assert.InRange(scale(), 1.95f, 2f);
        // The gap narrows to 168, but scale stops at 0.5.
        for (int i = 0; i < 80; i++) { pinch(400 - i * 4); PlayerLoop.Frame(); }
        Assert.InRange(scale(), 0.47f, 0.51f);
        // With no touches, scale returns to 1 within 30 frames.
        Input.touches = new Touch[0];
        PlayerLoop.Frames(30);
        Assert.InRange(scale(), 0.99f, 1f);
    }

    [Fact]
    public void M10_ClippedHeadIsUploadedAndShownInTheHeader_ARefusalIsShown()
    {
        var me = SignIn();
        Directory.CreateDirectory(Path.Combine(ServerState.DataDir, "img"));
        File.WriteAllBytes(Path.Combine(ServerState.DataDir, "img", "a.png"), Images[0]);
        me.Avatar = "http://resource.service.example:8084/img/a.png";
        var h = Header();
        Until(() => h.GetComponent<UITexture>().mainTexture != null);
        var clip = Clipper();
        // The clipper first shows the current head, which is 3 pixels wide.
        Until(() => clip.TextureImage.mainTexture != null);
        Assert.Equal(3, clip.TextureImage.mainTexture.width);

        // A successful clip stores a 714-wide head, sets the avatar to a jpg named after the user
        // id, and removes both clipper and header. A new header then shows the 714-wide head.
        clip.Clip();
        Until(() => Shown("修改头像成功"));
        Assert.Equal(714, Manager<GameData>.Instance.HeadImage.width);
        Assert.Contains("/img/" + me.Id + ".jpg", me.Avatar);
        Until(() => !clip && !h);
        h = Header();
        Until(() => h.GetComponent<UITexture>().mainTexture != null);
        Assert.Equal(714, h.GetComponent<UITexture>().mainTexture.width);

        // With tokens cleared, the clipper shows the cached head object, the upload is refused
        // with its message, and the avatar stays unchanged.
        var avatar = me.Avatar;
        me.Tokens.Clear();
        clip = Clipper();
        PlayerLoop.Frame();
        Assert.Same(Manager<GameData>.Instance.HeadImage, clip.TextureImage.mainTexture);
        clip.Clip();
        Until(() => Shown("chang head fail"));
        Assert.Equal(avatar, me.Avatar);
    }

    [Fact]
    public void M10_TheClipIsReadFromTheDrawnFrame_AnUploadWithNoNetworkFails()
    {
        SignIn();
        var clip = Clipper();
        PlayerLoop.Frame();
        // Clipping succeeds even with no avatar set.
        clip.Clip();
        Until(() => Shown("修改头像成功"));
        Assert.Empty(PlayerLoop.Exceptions);

        string failed = null;
        // A request to this local port fails, and the failure callback receives nowifi.
        Manager<HttpPoster>.Instance.PostImage("POST", "http://127.0.0.1:9/", new WWWForm(), () => failed = "ok", m => failed = m);
        Until(() => failed != null);
        Assert.Equal("nowifi", failed);
    }

    static ClipImage Clipper()
    {
        // Inactive until TextureImage is wired, then activated.
        var go = Inactive(null, "ClipImage");
        var clip = go.AddComponent<ClipImage>();
        clip.TextureImage = Add<UITexture>(go, "Image");
        go.SetActive(true);
        return clip;
    }
}
