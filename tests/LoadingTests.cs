/*
 * Drives scene switches out of the boot scene and checks the start-loading screen, the overlay
 * each target gets, and the hand-off to the arriving scene. Each test first calls
 * LaunchWithOverlays, which must run before the screen field is read. It then starts a switch with
 * SceneManager.LoadScene and ends with Arrive, which plays the new scene's part and checks that
 * the screen has gone.
 */
using UnityEngine;
using Xunit;
using Scene = SceneManager.SceneType;

public class LoadingTests : SceneTest
{
    /// <summary>
    /// Set only in LaunchWithOverlays after Launch, so it is null until that helper has run; Arrive
    /// and every test read it.
    /// </summary>
    UIStartLoading screen;

    /// <summary>The overlay prefabs, then the boot scene up to "Login".</summary>
    void LaunchWithOverlays()
    {
        LoadingOverlays();
        Launch();
        screen = UIManager.Instance.uiStartLoading;
    }

    /// <summary>The new level's scene script sends 100 and a callback: the callback runs after the fade and the screen hides.</summary>
    void Arrive(Scene scene)
    {
        // Waits for the target level first, so the SceneMain made below belongs to the new scene
        // and not to the one being left.
        Until(() => Application.loadedLevelName == scene.ToString());
        bool ran = false;
        var main = new GameObject("SceneMain").AddComponent<SceneMain>();
        main.SetProgress(100);
        main.SetLoadSceneOver(() => ran = true);
        var fade = GameObject.Find("LoadPage/ParentPanel/out").GetComponent<UITexture>();
        Until(() => fade.color.a >= 1f);
        // The fade is already fully opaque here and the callback still has not run, which shows it
        // is held back until after the fade rather than fired by SetProgress or SetLoadSceneOver.
        Assert.False(ran);
        Until(() => ran);
        Assert.Null(Object.FindObjectOfType<UILoading>());
        Assert.Equal(1f, screen.LoadBar.value);
        Assert.False(screen.gameObject.activeSelf);
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void HutSwitchTurnsLandscapeAtTheOverlaysSixthFrame()
    {
        LaunchWithOverlays();
        SceneManager.LoadScene(Scene.HutDynamicBase);
        // Kept from before the switch, so the final assertion can use Unity's bool conversion,
        // which is false for a destroyed object, to check that the hut overlay is gone after
        // arrival.
        var home = Object.FindObjectOfType<HomeUILoading>();
        Until(() => Screen.orientation == ScreenOrientation.LandscapeLeft);
        // One frame after the turn to landscape, the bar has barely moved (under 0.05) and the UI
        // root already uses the 1280 by 720 size.
        PlayerLoop.Frame();
        Assert.True(screen.LoadBar.value < 0.05f);
        Assert.Equal(1280, UIManager.Instance.uiRoot.manualWidth);
        Assert.Equal(720, UIManager.Instance.uiRoot.manualHeight);
        // Three frames after the bar reaches 0.9, Login is still the loaded level, so the level
        // does not change as soon as the bar hits that value.
        Until(() => screen.LoadBar.value >= 0.9f);
        PlayerLoop.Frames(3);
        Assert.Equal("Login", Application.loadedLevelName);
        Arrive(Scene.HutDynamicBase);
        Assert.False(home);
    }

    [Fact]
    public void LiveSwitchSlidesItsOverlayOnlyAtFirst()
    {
        LaunchWithOverlays();
        SceneManager.LoadScene(Scene.Live);
        // After fifteen frames the overlay has slid past x = -500, and fifteen more leave x
        // exactly as it was, so the slide happens only at the start.
        PlayerLoop.Frames(15);
        var x = Object.FindObjectOfType<LiveUILoading>().transform.position.x;
        Assert.True(x > -500f);
        PlayerLoop.Frames(15);
        Assert.Equal(x, Object.FindObjectOfType<LiveUILoading>().transform.position.x);
        Arrive(Scene.Live);
    }

    [Fact]
    public void MainPageSwitchHasNoOverlayAndLoadsAtTheBarsTarget()
    {
        LaunchWithOverlays();
        SceneManager.LoadScene(Scene.MainPage);
        // Checked straight after LoadScene, so this target never creates an overlay at all; one is
        // not merely destroyed later.
        Assert.Null(Object.FindObjectOfType<UILoading>());
        Until(() => Application.loadedLevelName == "MainPage");
        // Precision 2 compares to two decimal places, so 0.9 matches the value the bar rests at
        // while the new scene has not yet reported its own progress.
        Assert.Equal(0.9f, screen.LoadBar.value, 2);
        Assert.Equal(screen.LoadBar.value, screen.LoadBar2.fillAmount);
        // Three samples 60 frames apart each find the tip label's text among LoadManager's LoadStr
        // entries. Afterwards the bar is still at 0.9 until Arrive sends 100.
        for (int i = 0; i < 3; i++)
        {
            Assert.Contains(screen.TiLabel.text, Manager<LoadManager>.Instance.LoadStr);
            PlayerLoop.Frames(60);
        }
        Assert.Equal(0.9f, screen.LoadBar.value, 2);
        Arrive(Scene.MainPage);
    }

    [Fact]
    public void MainLoadsTheHutThroughUniverseWhetherLoadingIsCreatedBeforeOrAfter()
    {
        LaunchWithOverlays();
        new GameObject("Main").AddComponent<Main>(); // "Loading" already created: fires at once
        Arrive(Scene.HutDynamicBase);

        // Main's Start sets the delegate before the Universe creates "Loading".
        PlayerLoop.Reset(Persistent);
        new GameObject("Main").AddComponent<Main>();
        // One frame lets this Main start before the boot scene is built again. The boot that
        // follows must still bring the app to the hut.
        PlayerLoop.Frame();
        LaunchWithOverlays();
        Arrive(Scene.HutDynamicBase);
    }
}
