/*
 * Drives the hut room scene end to end. BuildRoom launches the boot scene and then builds the
 * camera rig, a grid of colliders and the NGUI panels in code. Each test feeds mouse, touch or key
 * input frame by frame through PlayerLoop and checks transforms, tween end points, player states
 * and the Messenger log. P and V turn camera points into the JSON that CameraSwitcher reads.
 * Input, the message log, the UI flag and the ambient colour are reset around every test so no
 * state carries over. Every test ends by checking that PlayerLoop recorded no exceptions.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityStandardAssets.Cameras;
using Xunit;

/// <summary>The hut room: cameras and gestures (H5), taps on the room (H6), its effects (H7).</summary>
public class RoomTests : SceneTest
{
    // Auto-play points; manual: group 0 {origin with a view range, a point without}, group 1 {a range ending at 360, another}.
    static readonly string Auto = "[[" + P("0 2 -4", "0 0 0") + "," + P("0 2 -2", "0 0 0") + "]]";
    /// <summary>
    /// Swipe tests depend on this order: a horizontal swipe moves between the two points of a
    /// group, and a vertical swipe moves between groups, so (0,0,0) leads to (2,1,0) sideways and
    /// to (0,3,0) upward.
    /// </summary>
    static readonly string Manual = "[[" + P("0 0 0", "0 0 0", "-10 10 -30 30") + "," + P("2 1 0", "0 90 0") + "],["
        + P("0 3 0", "30 0 0", "20 40 300 360") + "," + P("0 3 2", "30 180 0") + "]]";
    /// <summary>
    /// Read once when the class loads, so Dispose can put the ambient colour back after the key
    /// test changes it.
    /// </summary>
    static readonly Color Ambient = RenderSettings.ambientSkyColor;

    GameObject room, ui, cam;
    /// <summary>
    /// Keyed by collider name; Box also places each new collider by this Count, so the order of the
    /// Box calls fixes the grid cell of every collider.
    /// </summary>
    readonly Dictionary<string, GameObject> at = new Dictionary<string, GameObject>();
    TweenPosition[] furniture, photos;
    TweenPosition movie;
    ReplacementOfFurniture rof;
    KplayerSampleGUI tv;
    ChangeThePhoto photo;
    ClickHuanMiaoBian outline;
    ProjectorComponent projector;

    /// <summary>
    /// xUnit builds a new instance for each test, so clearing here leaves Messenger.Sent holding
    /// only this test's messages when it is compared as a whole sequence.
    /// </summary>
    public RoomTests() { Input.ResetInputAxes(); Messenger.Sent.Clear(); }

    public override void Dispose()
    {
        Input.ResetInputAxes();
        // Cleared because one test sets the flag to block camera input and must not leave it set
        // for the next test.
        GlobalConst.UIIsShow = false;
        RenderSettings.ambientSkyColor = Ambient;
        base.Dispose();
    }

    /// <summary>
    /// Pairs each space-separated number with x, y, z, w by position and appends ".0". "0 2 -4"
    /// becomes {"x":0.0,"y":2.0,"z":-4.0}, and a four-number view also gets w. Because ".0" is
    /// appended to the text, inputs must be written as whole numbers.
    /// </summary>
    static string V(string v) { return "{" + string.Join(",", v.Split(' ').Select((n, i) => "\"" + "xyzw"[i] + "\":" + n + ".0")) + "}"; }

    static string P(string pos, string rot, string view = null)
    {
        // When view is null the "view" key is left out entirely, which gives a point without a
        // view range.
        return "{\"pos\":" + V(pos) + ",\"rot\":" + V(rot) + (view == null ? "" : ",\"view\":" + V(view)) + "}";
    }

    static GameObject Child(GameObject parent, string name, Vector3 pos)
    {
        // Builds the child with the two-argument overload, then sets its position relative to the
        // parent.
        var go = Child(parent, name);
        go.transform.localPosition = pos;
        return go;
    }

    /// <summary>An NGUI panel that slides in from below; its "Close" button slides it out.</summary>
    TweenPosition Panel(string name)
    {
        var p = Child(ui, name, new Vector3(0, -1000, 0)).AddComponent<TweenPosition>();
        // from is taken from the start position 1000 units below. The tween stays disabled until a
        // script plays it, so the panel starts hidden.
        p.from = p.transform.localPosition;
        p.duration = 0.3f;
        p.enabled = false;
        // The Close child's Photoout points back at this panel, which is how Close() slides it out
        // again.
        Child(p.gameObject, "Close").AddComponent<Photoout>().photo = p;
        return p;
    }

    /// <summary>
    /// Uses Unity's approximate Vector3 ==, so a panel counts as in only once its tween has nearly
    /// reached `to`. This is why tests wait about 30 frames after a tap.
    /// </summary>
    static bool In(TweenPosition p) { return p.transform.localPosition == p.to; }

    /// <summary>
    /// Sends the same OnClick message that an NGUI button click delivers.
    /// </summary>
    static void Close(TweenPosition p) { p.transform.Find("Close").SendMessage("OnClick"); }

    /// <summary>A collider of the room in a 5x5 grid 10 m before the camera, with its own material.</summary>
    GameObject Box(string name, string tag = "Untagged")
    {
        // Worked example: the first collider (Count 0) lands at (-2.4, -4, 10). The eighth,
        // Chuang_01 (Count 7), lands at (0, -2, 10). The 24 colliders fill Counts 0 to 23, so they
        // fit within the five rows.
        var go = Child(room, name, new Vector3((at.Count % 5 - 2) * 1.2f, (at.Count / 5 - 2) * 2f, 10));
        go.tag = tag;
        go.AddComponent<BoxCollider>();
        // Each collider gets a shader named "Own/" plus its name, which lets the outline test
        // check which shader is in place.
        go.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Own/" + name));
        return at[name] = go;
    }

    /// <summary>The boot scene, then the room as its bundle holds it: camera rig, colliders, panels.</summary>
    void BuildRoom()
    {
        Launch();
        room = new GameObject("Room");
        // Components added to an inactive object run Awake only when it is activated, so all their
        // fields are wired before any of them starts.
        room.SetActive(false);
        ui = Child(room, "UI");
        var fingers = Child(room, "FingerAndCamera");
        cam = Child(fingers, "Main Camera");
        // The MainCamera tag lets Camera.main find this camera, and Tap depends on that.
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        var sw = cam.AddComponent<CameraSwitcher>();
        sw.Cam = cam;
        sw.SwitchTime = 1;
        sw.Json = new TextAsset(Auto);
        sw.JsonManual = new TextAsset(Manual);
        cam.AddComponent<OneTouchOffsetter>();
        var swipe = fingers.AddComponent<SwipeRecognizer>();
        swipe.RequiredFingerCount = 2;
        swipe.EventMessageName = "TwoFingerSwip";
        fingers.AddComponent<PinchRecognizer>();
        fingers.AddComponent<TwoFingerController>().Camera = cam;
        // The furniture colliders go first, so they take cells 0 to 7. The photo and player
        // colliders follow.
        foreach (var n in new[] { "chaji", "yizi_b", "chuang", "shuzhuo", "zhuozi", "yizi_a", "dianshigui", "Chuang_01" }) Box(n);
        for (int i = 1; i <= 13; i++) Box("ZP" + i, "ZP" + i);
        foreach (var n in new[] { "TV", "TvPause", "Projector" }) Box(n, n);
        // Chuang_01 shares chuang's position but stays hidden until the NewJiaJU swap shows it.
        // Tapping it then hits the same screen point.
        at["Chuang_01"].transform.position = at["chuang"].transform.position;
        at["Chuang_01"].SetActive(false);
        rof = cam.AddComponent<ReplacementOfFurniture>();
        // Seven furniture panels, indexed 0 to 6. The tests expect a tap on chuang to open
        // furniture[2].
        rof.tweenposition = furniture = Enumerable.Range(0, 7).Select(i => Panel("Furniture" + i)).ToArray();
        photos = Enumerable.Range(0, 13).Select(i => Panel("Photo" + i)).ToArray();
        movie = Panel("Movie");
        tv = at["TV"].AddComponent<KplayerSampleGUI>();
        tv.player = at["TV"].AddComponent<KplayerCtrl>();
        tv.uri = "tv.mp4";
        photo = room.AddComponent<ChangeThePhoto>();
        photo.animator = at["TV"].AddComponent<Animator>();
        photo.playbutton = Child(ui, "PlayButton");
        photo.zhaopianliebiao = photos;
        photo.moviein = movie;
        photo.KplayerSampleGUI = tv;
        outline = room.AddComponent<ClickHuanMiaoBian>();
        // ZP1 to ZP13 take indexes 0 to 12 and TV takes 13. oldshader is built in the same order,
        // so index i restores "Own/" plus the name of Target i.
        outline.Target = Enumerable.Range(1, 13).Select(i => at["ZP" + i]).Concat(new[] { at["TV"] }).ToArray();
        outline.oldshader = outline.Target.Select(t => new Material(Shader.Find("Own/" + t.name))).ToArray();
        outline.shader = Shader.Find("Outline");
        projector = at["Projector"].AddComponent<ProjectorComponent>();
        projector.animator = projector.gameObject.AddComponent<Animator>();
        projector.scrMedia = projector.gameObject.AddComponent<KplayerCtrl>();
        room.SetActive(true);
        // One frame after activation lets the components start before any test input arrives.
        PlayerLoop.Frame();
    }

    /// <summary>Mouse press on the object's screen point, an optional sideways drag, release.</summary>
    void Tap(string name, float drag = 0)
    {
        var c = Camera.main;
        // Rotates the camera-to-object offset into camera space. In that space z is the distance
        // in front of the camera, and z must be positive for the projection below.
        var l = Quaternion.Inverse(c.transform.rotation) * (at[name].transform.position - c.transform.position);
        float h = Mathf.Tan(c.fieldOfView * 0.5f * Mathf.Deg2Rad);
        // Divides by depth and by the half-FOV tangent (times aspect for x) to get -1..1, then
        // maps that range to pixels. An object straight ahead (l.x = 0) lands at Screen.width / 2.
        Input.mousePosition = new Vector3((l.x / l.z / (h * c.aspect) + 1) * Screen.width / 2, (l.y / l.z / h + 1) * Screen.height / 2);
        // Press, move and release each take their own frame. A nonzero drag therefore makes the
        // release point differ from the press point, and the tests show that such a tap opens no
        // panel.
        Input.SetMouseButton(0, true);
        PlayerLoop.Frame();
        Input.mousePosition += new Vector3(drag, 0);
        PlayerLoop.Frame();
        Input.SetMouseButton(0, false);
        PlayerLoop.Frame();
    }

    static void Fingers(TouchPhase phase, params Vector2[] at)
    {
        // Replaces the whole touch list with one phase for every finger. With no positions, the
        // list is empty, meaning all fingers are lifted.
        Input.touches = at.Select(p => new Touch { position = p, phase = phase }).ToArray();
        PlayerLoop.Frame();
    }

    static void Swipe(float dx, float dy)
    {
        // Two fingers 100 px apart move together by d, end, and then lift. The 35 extra frames let
        // the camera finish its switch before the asserts read its position.
        Vector2 a = new Vector2(300, 600), b = new Vector2(400, 600), d = new Vector2(dx, dy);
        Fingers(TouchPhase.Began, a, b);
        Fingers(TouchPhase.Moved, a + d, b + d);
        Fingers(TouchPhase.Ended, a + d, b + d);
        Fingers(TouchPhase.Ended);
        PlayerLoop.Frames(35);
    }

    static void Pinch(float from, float to)
    {
        // Two fingers centred on x = 360 go from `from` px apart to `to` px apart, so to > from
        // spreads them and to < from closes them.
        Fingers(TouchPhase.Began, new Vector2(360 - from / 2, 600), new Vector2(360 + from / 2, 600));
        Fingers(TouchPhase.Moved, new Vector2(360 - to / 2, 600), new Vector2(360 + to / 2, 600));
        Fingers(TouchPhase.Ended);
    }

    static void Drag(float mouseX, int frames)
    {
        Fingers(TouchPhase.Began, new Vector2(360, 600));
        // The drag is read from the Mouse X axis while one touch stays in Moved for `frames`
        // frames. The axis is zeroed before the finger ends so later frames stop turning the
        // camera.
        Input.SetAxis("Mouse X", mouseX);
        Input.touches = new[] { new Touch { position = new Vector2(400, 600), phase = TouchPhase.Moved } };
        PlayerLoop.Frames(frames);
        Input.SetAxis("Mouse X", 0);
        Fingers(TouchPhase.Ended);
    }

    float Fov { get { return cam.GetComponent<Camera>().fieldOfView; } }

    [Fact]
    public void SwipePinchAndOneFingerDragMoveTheCamera()
    {
        BuildRoom();
        // Manual mode uses the Manual points, which is where drags turn the camera.
        CameraSwitcher.Instance.SetManualOpr();
        Drag(1.6f, 60);
        // eulerAngles reports 0 to 360, so 330 means the camera turned 30 degrees the other way
        // from 0.
        Assert.InRange(cam.transform.eulerAngles.y, 330f, 331f);
        Swipe(-200, 0);
        Assert.Equal(new Vector3(2, 1, 0), cam.transform.position);
        // Quaternion == compares approximately, whereas Assert.Equal would need an exact match.
        Assert.True(cam.transform.rotation == Quaternion.Euler(0, 90, 0));
        Pinch(100, 300);
        Assert.Equal(40f, Fov, 3);
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void CameraIgnoresInputUnderADialogOrUiAndWrapsItsPoints()
    {
        BuildRoom();
        // The camera is not yet in manual mode, so this swipe moves along the Auto points, from
        // the first to (0,2,-2).
        Swipe(-200, 0);
        Assert.Equal(new Vector3(0, 2, -2), cam.transform.position);
        CameraSwitcher.Instance.SetManualOpr();
        // While the dialog is open, neither swipes nor drags may move or turn the camera.
        dialogmanager.Instance.OpenCommonBox("?");
        Swipe(200, 0);
        Drag(1.6f, 20);
        Assert.Equal(new Vector3(0, 2, -2), cam.transform.position);
        Assert.True(cam.transform.rotation == Quaternion.identity);
        dialogmanager.Instance.CloseDialog(false);
        // The UIIsShow flag blocks camera input in the same way the dialog does. It is cleared
        // again before the next gestures.
        GlobalConst.UIIsShow = true;
        Swipe(200, 0);
        Drag(1.6f, 20);
        Assert.True(cam.transform.position == new Vector3(0, 2, -2) && cam.transform.rotation == Quaternion.identity);
        GlobalConst.UIIsShow = false;

        // An upward swipe moves to the next group. Its first point is (0,3,0), which has a view
        // range.
        Swipe(0, 200);
        Assert.Equal(new Vector3(0, 3, 0), cam.transform.position);
        Drag(1.6f, 60);
        var e = cam.transform.eulerAngles;
        Assert.InRange(e.y, 300f, 301f);
        Assert.Equal(30f, e.x, 1);
        Swipe(0, -200);
        Assert.Equal(Vector3.zero, cam.transform.position);
        // Swiping the opposite way from test one still reaches (2,1,0), because the group has only
        // two points and the order wraps.
        Swipe(200, 0);
        Assert.Equal(new Vector3(2, 1, 0), cam.transform.position);
        Drag(1.6f, 60);
        Assert.InRange(cam.transform.eulerAngles.y, 80f, 81f);
        Drag(1.6f, 60); // a second drag keeps the point's limits
        Assert.InRange(cam.transform.eulerAngles.y, 80f, 81f);

        // Two pinches in a row. The FOV they leave must be 51.
        Pinch(300, 100);
        Pinch(300, 280);
        Assert.Equal(51f, Fov, 3);
        Assert.Empty(PlayerLoop.Exceptions);
    }

    class Rig : PivotBasedCameraRig
    {
        /// <summary>
        /// These properties expose the base rig's protected fields to the test.
        /// </summary>
        public Transform Cam { get { return m_Cam; } }
        public Transform Pivot { get { return m_Pivot; } }

        /// <summary>
        /// Snaps straight to the target, so a single frame is enough for the position assert.
        /// </summary>
        protected override void FollowTarget(float deltaTime) { transform.position = m_Target.position; }
    }

    [Fact]
    public void CameraRigFindsItsPivotAndFollowsItsTarget()
    {
        var go = new GameObject("Rig");
        var pivot = Child(go, "Pivot");
        var c = Child(pivot, "Camera").AddComponent<Camera>();
        var rig = go.AddComponent<Rig>();
        // Checked right after AddComponent: the rig has already found the Pivot child and the
        // camera under it.
        Assert.True(rig.Cam == c.transform && rig.Pivot == pivot.transform);
        rig.m_Target = new GameObject("Player").transform;
        rig.m_Target.position = new Vector3(1, 2, 3);
        PlayerLoop.Frame();
        Assert.Equal(new Vector3(1, 2, 3), go.transform.position);
    }

    [Fact]
    public void TapsOnTheRoomSlideInTheirPanels()
    {
        BuildRoom();
        Tap("chuang");
        PlayerLoop.Frames(30);
        // isclick stays false while a panel is open and becomes true once it is closed.
        Assert.True(In(furniture[2]) && !rof.isclick);
        Close(furniture[2]);
        PlayerLoop.Frames(15);
        Assert.True(!In(furniture[2]) && rof.isclick);
        Tap("ZP3");
        PlayerLoop.Frames(30);
        // ZPn opens photos[n-1], so ZP3 opens photos[2].
        Assert.True(In(photos[2]) && !rof.isclick);
        Close(photos[2]);
        Tap("TV");
        PlayerLoop.Frames(15);
        Assert.True(photo.animator.GetBool("Dropdown 0") && In(movie) && !rof.isclick);
        Tap("Projector");
        Until(() => projector.scrMedia.getState() == KplayerCtrl.PlayerState.Playing);
        // Exactly one message, PauseBGM, because the constructor cleared the log.
        Assert.True(projector.animator.GetBool("xia") && Messenger.Sent.SequenceEqual(new[] { "PauseBGM" }));
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void ProjectorPausesTheMusicWhileItsFilmPlays()
    {
        BuildRoom();
        var music = GetAudios.Instance.playerCtrl;
        GetAudios.Instance.MusicStart();
        Until(() => music.getState() == KplayerCtrl.PlayerState.Playing);
        // Each projector tap toggles the music: pause, then resume.
        Tap("Projector");
        Assert.Equal(KplayerCtrl.PlayerState.Paused, music.getState());
        Tap("Projector");
        Assert.Equal(KplayerCtrl.PlayerState.Playing, music.getState());
        // Once BGM is disabled, the projector's second tap must leave the music paused rather than
        // resume it.
        BGMController.DisableBGM(music); // the music dialog's switch
        Tap("Projector");
        Assert.Equal(KplayerCtrl.PlayerState.Paused, music.getState());
        Tap("Projector");
        Assert.Equal(KplayerCtrl.PlayerState.Paused, music.getState());
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void DragsAndOpenPanelsBlockTapsAndButtonsSwapTheRoom()
    {
        BuildRoom();
        // Both taps drag 30 px before release. No panel opens, and isclick stays true.
        Tap("chuang", 30);
        Tap("ZP1", -30);
        PlayerLoop.Frames(30);
        Assert.True(furniture.Concat(photos).All(p => !In(p)) && rof.isclick);
        // zhuozi opens furniture[4]. While it is open, the taps on shuzhuo and ZP1 must not bring
        // in furniture[3] or photos[0].
        Tap("zhuozi");
        PlayerLoop.Frames(30);
        Tap("shuzhuo");
        Tap("ZP1");
        PlayerLoop.Frames(30);
        Assert.True(In(furniture[4]) && !In(furniture[3]) && !In(photos[0]));

        var swap = Child(ui, "NewBed").AddComponent<NewJiaJU>();
        swap.olds = at["chuang"];
        swap.news = at["Chuang_01"];
        // The button hides the old bed and shows Chuang_01 in its place.
        swap.SendMessage("OnClick");
        Assert.True(!swap.olds.activeSelf && swap.news.activeSelf);
        Close(furniture[4]);
        Tap("Chuang_01");
        PlayerLoop.Frames(30);
        Assert.True(In(furniture[2]) && !In(furniture[4]));

        var pick = Child(ui, "Photo2").AddComponent<PhotoSwitcher>();
        pick.Target = at["ZP1"];
        pick.Photo = new Material(Shader.Find("Unlit")) { name = "photo2" };
        pick.SendMessage("OnClick");
        // The material name shows that the picked photo's material now sits on ZP1.
        Assert.Equal("photo2", at["ZP1"].GetComponent<MeshRenderer>().material.name);
        var video = Child(ui, "VideoBtn").AddComponent<InVideo>();
        video.invideo = movie;
        // One frame lets the new InVideo start before its first click. Its two clicks then slide
        // the movie panel in and out.
        PlayerLoop.Frame();
        video.SendMessage("OnClick");
        PlayerLoop.Frames(15);
        Assert.True(In(movie));
        video.SendMessage("OnClick");
        PlayerLoop.Frames(15);
        Assert.False(In(movie));
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void TvAndProjectorPlayAndPauseAndOutlinesSwitchBack()
    {
        BuildRoom();
        Tap("TV");
        // The movie panel is closed so the next taps reach the room.
        Close(movie);
        Tap("TvPause");
        Until(() => tv.player.getState() == KplayerCtrl.PlayerState.Playing);
        Assert.True(tv.isshow && !photo.playbutton.activeSelf);
        // Tapping the TV while it plays pauses it, shows the play button and clears isshow. The
        // next tap brings the movie panel back and leaves playback paused.
        Tap("TV");
        Assert.True(tv.player.getState() == KplayerCtrl.PlayerState.Paused && photo.playbutton.activeSelf && !tv.isshow);
        Tap("TV");
        PlayerLoop.Frames(15);
        Assert.True(In(movie) && tv.player.getState() == KplayerCtrl.PlayerState.Paused);

        Tap("Projector");
        PlayerLoop.Frame();
        // The second projector tap stops the film, returning its player to Uninited, and sends
        // PlayBGM after the first tap's PauseBGM.
        Tap("Projector");
        Assert.Equal(KplayerCtrl.PlayerState.Uninited, projector.scrMedia.getState());
        Assert.True(projector.animator.GetBool("shang") && !projector.animator.GetBool("xia"));
        Assert.Equal(new[] { "PauseBGM", "PlayBGM" }, Messenger.Sent);

        System.Func<int, string> shader = i => outline.Target[i].GetComponent<MeshRenderer>().material.shader.name;
        // After this call ZP1 shows Outline, while tapped targets ZP5 and TV get their own shaders
        // back. A second call restores all 14.
        outline.InOutShader();
        Tap("ZP5");
        Tap("TV");
        Assert.Equal(new[] { "Outline", "Own/ZP5", "Own/TV" }, new[] { shader(0), shader(4), shader(13) });
        outline.InOutShader();
        Assert.True(Enumerable.Range(0, 14).All(i => shader(i) == "Own/" + outline.Target[i].name));
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void RoomEffectsMoveEachFrame()
    {
        var fx = new GameObject("Effects");
        // Kept inactive while fields are set, so every effect starts with its settings in place.
        fx.SetActive(false);
        var fan = Child(fx, "Fan").AddComponent<RotationController>();
        var family = Child(fx, "Family").AddComponent<FamilyRotate>();
        family.y = 90;
        var wall = Child(fx, "Wall", new Vector3(0, 2, 0)).AddComponent<WallMovementController>();
        wall.amplitude = new Vector3(0, 0.5f, 0);
        wall.moveY = true;
        var lamp = Child(fx, "Lamp").AddComponent<Ambiance>();
        lamp.light = lamp.gameObject.AddComponent<Light>();
        var stars = fx.AddComponent<Starlightshine>();
        stars.star0 = Child(fx, "Star0");
        stars.star1 = Child(fx, "Star1");
        stars.star0.AddComponent<MeshRenderer>();
        stars.star1.AddComponent<MeshRenderer>().material.color = new Color(1, 1, 1, 0);
        var rocket = fx.AddComponent<RocketItween>();
        rocket.tou = Child(fx, "Tou");
        rocket.wei = Child(fx, "Wei", new Vector3(0, 0, -1));
        var path = fx.AddComponent<iTweenPath>();
        path.pathName = "Rockets";
        path.nodes.AddRange(new[] { Vector3.zero, new Vector3(10, 0, 10) });
        fx.SetActive(true);
        System.Func<GameObject, float> alpha = g => g.GetComponent<MeshRenderer>().material.color.a;

        // Frames here last 0.1 s, so time is counted in tenths: 10 frames make 1 s.
        PlayerLoop.Frame(0.1f);
        Assert.True(fan.transform.rotation == Quaternion.Euler(2, 3, 4));
        Assert.InRange(lamp.light.intensity, 0f, 0.05f);
        PlayerLoop.Frames(9, 0.1f);
        Assert.True(family.transform.rotation == Quaternion.Euler(0, 90, 0));
        // The wall's y is its base height of 2 plus the 0.5 amplitude times a sine.
        Assert.Equal(2 + 0.5f * Mathf.Sin(1.2f), wall.transform.position.y, 4);
        Assert.InRange(lamp.light.intensity, 0.05f, 1f);
        PlayerLoop.Frames(5, 0.1f);
        // By 1.5 s the two stars have swapped alpha, and by 3.5 s they have swapped back.
        Assert.True(alpha(stars.star0) == 0 && alpha(stars.star1) == 1);
        PlayerLoop.Frames(20, 0.1f);
        Assert.True(alpha(stars.star0) == 1 && alpha(stars.star1) == 0);
        PlayerLoop.Frames(40, 0.1f);
        var head = rocket.tou.transform.position;
        // After 7.5 s the head sits at (5,0,5), halfway along the path between its two nodes, and
        // the tail points at it.
        Assert.True((head - new Vector3(5, 0, 5)).magnitude < 0.1f, head.ToString());
        Assert.True((rocket.wei.transform.forward - (head - rocket.wei.transform.position).normalized).magnitude < 1e-3f);
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void KeysButtonsAndOrientationSwitchLightsBabyAndButtonAndCloudsRespawn()
    {
        var fx = new GameObject("Env");
        fx.SetActive(false);
        var lights = fx.AddComponent<LightBrimenixGuan>();
        var keys = fx.AddComponent<Lightqiehuan>();
        keys.light0 = lights.light0 = Child(fx, "Light0");
        keys.light1 = lights.light1 = Child(fx, "Light1");
        lights.lightbuttonkai = Child(fx, "On");
        lights.lightbuttonguan = Child(fx, "Off");
        var baby = Child(fx, "Baby", new Vector3(0, 0.903f, 2.731f)).AddComponent<BabyMove>();
        var btn = Child(fx, "Btn").AddComponent<UIButton>();
        btn.enabled = false;
        btn.gameObject.AddComponent<ControlCollider>();
        var env = fx.AddComponent<EnvironmentScript>();
        env.clouds = Enumerable.Range(0, 6).Select(i =>
        {
            var c = Resources.NewPrefab("Cloud" + i);
            c.AddComponent<Rigidbody2D>();
            c.AddComponent<CloudScript>();
            return c;
        }).ToArray();
        fx.SetActive(true);

        // LightGuan and LightBrimenix set the two lights and the two buttons to opposite states.
        lights.LightGuan();
        Assert.True(!keys.light0.activeSelf && keys.light1.activeSelf && lights.lightbuttonkai.activeSelf && !lights.lightbuttonguan.activeSelf);
        lights.LightBrimenix();
        Assert.True(keys.light0.activeSelf && !keys.light1.activeSelf && !lights.lightbuttonkai.activeSelf && lights.lightbuttonguan.activeSelf);
        Input.SetKey(KeyCode.D, true);
        PlayerLoop.Frame();
        // D and A switch the lights and set the ambient sky colour. Dispose restores that colour
        // afterwards.
        Assert.True(!keys.light0.activeSelf && keys.light1.activeSelf && RenderSettings.ambientSkyColor == new Color(0.72f, 0.72f, 0.72f));
        Input.SetKey(KeyCode.D, false);
        Input.SetKey(KeyCode.A, true);
        PlayerLoop.Frames(2);
        Assert.True(keys.light0.activeSelf && !keys.light1.activeSelf && RenderSettings.ambientSkyColor == new Color(0.25f, 0.25f, 0.25f));
        Input.SetKey(KeyCode.A, false);
        Input.SetKey(KeyCode.S, true);
        PlayerLoop.Frame();
        Input.SetKey(KeyCode.S, false);
        baby.SendMessage("OnClick");
        Assert.Equal(0.006f, baby.transform.position.x, 5);

        Assert.True(btn.enabled);
        // Turning to landscape disables the button that ControlCollider watches.
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        PlayerLoop.Frame();
        Assert.False(btn.enabled);

        var clouds = Object.FindObjectsOfType<CloudScript>();
        Assert.Equal(6, clouds.Length);
        System.Func<CloudScript, float> speed = c => c.GetComponent<Rigidbody2D>().velocity.x;
        Assert.True(clouds.All(c => speed(c) <= 0 && speed(c) >= -3 && c.transform.position.y >= 2 && c.transform.position.y <= 4));
        var was = clouds.Select(c => c.transform.position).ToArray();
        PlayerLoop.Frames(10, 0.1f);
        // Over ten 0.1 s frames (1 s), each cloud moves by exactly its x velocity.
        Assert.True(clouds.Select((c, i) => c.transform.position - was[i] - new Vector3(speed(c), 0, 0)).All(d => d.magnitude < 1e-3f));
        var fastest = clouds.OrderBy(speed).First();
        // A destroyed object tests as false, so this waits up to 600 half-second frames for the
        // fastest cloud to be removed.
        Assert.True(PlayerLoop.RunUntil(() => !fastest, 600, 0.5f)); // past x = -15: replaced
        var now = Object.FindObjectsOfType<CloudScript>();
        // The count stays at six: the replacement clouds appear beyond x = 13.
        Assert.True(now.Length == 6 && !now.Contains(fastest) && now.Except(clouds).All(c => c.transform.position.x > 13));
        Assert.Empty(PlayerLoop.Exceptions);
    }
}
