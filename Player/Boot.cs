// The Unity player's part: builds the boot scene's objects as the scene file holds them, sets their
// Inspector fields, and runs frames.
using System;
using System.Linq;
using UnityEngine;
using com.drarivel.medialist;

/// <summary>
/// Builds the boot scene in code: an inactive "Universe" root gets one child per concrete
/// ManagerBase, and an inactive "LoadPage" root gets the UI, player and dialog objects with their
/// fields wired. Because both roots start inactive, nothing added under them wakes until BuildScene
/// activates them at its end, so every reference is set first.
/// </summary>
public static class Boot
{
    /// <summary>Script execution order: Dao opens the database before the managers that read it.</summary>
    static int Order(Type t) { return t == typeof(Dao) ? 0 : t == typeof(LoginHttpComp) ? 2 : 1; }

    /// <summary>Builds the boot scene; every object wakes once the whole scene is there.</summary>
    public static void BuildScene()
    {
        var universe = Root("Universe");
        universe.AddComponent<Universe>();
        // Order then name: Dao sorts 0, LoginHttpComp 2, any other manager 1, with ties by type
        // name.
        var managers = typeof(ManagerBase).Assembly.GetTypes()
            .Where(t => !t.IsAbstract && typeof(ManagerBase).IsAssignableFrom(t)).OrderBy(Order).ThenBy(t => t.Name);
        foreach (var type in managers)
        {
            Child(universe, type.Name).AddComponent(type);
        }

        var loadPage = Root("LoadPage");
        loadPage.AddComponent<UIRoot>();
        var uiManager = loadPage.AddComponent<UIManager>();
        var player = Child(loadPage, "KVideoManager").AddComponent<KplayerCtrl>();
        uiManager.MusicPlayerCtrl = player;
        var audios = Child(loadPage, "GetAudios");
        var getAudios = audios.AddComponent<GetAudios>();
        getAudios.playerCtrl = player;
        getAudios.srcList = audios.AddComponent<MediaList>();
        var dialogs = Child(loadPage, "dialogmanager");
        dialogs.tag = "dialogmanager";
        dialogs.AddComponent<dialogmanager>();
        var screen = Child(loadPage, "UIStartLoading");
        screen.AddComponent<UITexture>();
        // The chained assignment stores the loader in both uiManager.uiStartLoading and the local.
        var loading = uiManager.uiStartLoading = screen.AddComponent<UIStartLoading>();
        loading.homeSprites.Add(new Texture2D(720, 1280));
        loading.homeSprites.Add(new Texture2D(1280, 720));
        loading.LoadBar = Child(screen, "LoadBar").AddComponent<UIProgressBar>();
        loading.LoadBar2 = Child(loading.LoadBar.gameObject, "Foreground").AddComponent<UISprite>();
        loading.TiLabel = Child(screen, "Tip").AddComponent<UILabel>();
        Child(Child(loadPage, "ParentPanel"), "out").AddComponent<UITexture>();

        // LoadPage is activated before Universe, so its objects wake before the managers do.
        loadPage.SetActive(true);
        universe.SetActive(true);
        // Made active outside both roots, so it wakes at once, after them.
        new GameObject("UmengManager").AddComponent<UmengManager>();
    }

    static GameObject Root(string name)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    static GameObject Child(GameObject parent, string name)
    {
        var go = new GameObject(name);
        // With false the child keeps its default local pose under the parent.
        go.transform.SetParent(parent.transform, false);
        return go;
    }
}
