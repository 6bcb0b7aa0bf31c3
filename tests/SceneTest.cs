using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test gets a fresh engine and persistent folder; the stand-in server runs in-process once.</summary>
public abstract class SceneTest : IDisposable
{
    static readonly string Root = Path.Combine(Path.GetTempPath(), "scenetests-" + System.Diagnostics.Process.GetCurrentProcess().Id);

    // A folder left by an earlier run whose process had the same id would bring back its users and stored logins.
    static SceneTest() { if (Directory.Exists(Root)) Directory.Delete(Root, true); }

    static int count;
    protected readonly string Persistent;

    protected SceneTest()
    {
        Server.ServerMain.Start(Path.Combine(Root, "server"));
        Persistent = Path.Combine(Root, "app" + ++count);
        PlayerLoop.Reset(Persistent);
    }

    public virtual void Dispose() { PlayerLoop.Reset(); }

    protected static Server.State ServerState { get { return Server.ServerMain.State; } }

    /// <summary>Runs frames until the condition holds; fails the test when it never does.</summary>
    protected static void Until(Func<bool> done, float seconds = 10f)
    {
        Assert.True(PlayerLoop.RunUntil(done, seconds), "condition not reached");
    }

    /// <summary>Relaunches the app on the same persistent folder: the boot scene again.</summary>
    protected void Relaunch()
    {
        PlayerLoop.Reset(Persistent);
        Boot.BuildScene();
    }

    /// <summary>The two loading overlays the app ships in Resources, as the prefabs hold them.</summary>
    protected static void LoadingOverlays()
    {
        var home = Overlay<HomeUILoading>("Loading/HomeUILoading");
        home.aimMaxCont = home.Sotp = 10;
        home.loopRect = new Vector2(6, 9);
        Overlay<LiveUILoading>("Loading/LiveUILoading");
    }

    static T Overlay<T>(string path) where T : UILoading
    {
        var anim = new GameObject("Anim");
        anim.transform.SetParent(Resources.NewPrefab(path).transform, false);
        anim.AddComponent<UITexture>();
        return anim.AddComponent<T>();
    }

    /// <summary>The first launch: the boot scene with no stored user lands on level "Login".</summary>
    protected static void Launch()
    {
        Boot.BuildScene();
        Until(() => Application.loadedLevelName == "Login");
    }

    /// <summary>A registered user stored as the signed-in one, as a login leaves it.</summary>
    protected static UserMeta StoreUser()
    {
        var meta = Register();
        Manager<UserDao>.Instance.InsertUserMeta(meta.UserID, meta.UserToken);
        return meta;
    }

    /// <summary>A new object under parent (a root when parent is null), as the scene or prefab holds it.</summary>
    protected static GameObject Child(GameObject parent, string name, bool active = true)
    {
        var go = new GameObject(name);
        if (parent) go.transform.SetParent(parent.transform, false);
        go.SetActive(active);
        return go;
    }

    static int phones;

    /// <summary>A user registered through the app's own SMS-captcha flow.</summary>
    protected static UserMeta Register(string password = "secret1")
    {
        var phone = "139" + (Environment.TickCount % 10000000 + ++phones * 7).ToString("D8").Substring(0, 8);
        UserMeta meta = null;
        Manager<LoginHttpComp>.Instance.SendCaptcha(phone, 0, ok => { }, null);
        Until(() => ServerState.LastCaptcha(phone) != null);
        Manager<LoginHttpComp>.Instance.Register(phone, password, ServerState.LastCaptcha(phone), m => meta = m, Assert.Fail);
        Until(() => meta != null);
        return meta;
    }
}
