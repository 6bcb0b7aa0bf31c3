/*
 * Builds the startup scene, launches and relaunches it, and waits with Until on level names and
 * player state. The tests check that every concrete ManagerBase has a live instance after Login
 * loads, that auto-login tracks the stored user's tokens, and that pause changes reach Umeng in
 * order.
 */
using UnityEngine;
using Xunit;

public class BootTests : SceneTest
{
    [Fact]
    public void EveryManagerIsSetBeforeStartAndSurvivesLevelLoads()
    {
        Boot.BuildScene();
        Assert.NotNull(Manager<Dao>.Instance);
        Assert.NotNull(Manager<LoginHttpComp>.Instance);
        Until(() => Application.loadedLevelName == "Login");
        foreach (var t in typeof(ManagerBase).Assembly.GetTypes())
        {
            if (t.IsAbstract || !typeof(ManagerBase).IsAssignableFrom(t)) continue;
            // Instance is read from the direct base type only, and Assert.True relies on Object's
            // conversion to bool.
            var instance = (Object)t.BaseType.GetProperty("Instance").GetValue(null);
            Assert.True(instance, t.Name);
        }
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void AutoLoginGoesToLoginOrMainPage()
    {
        Launch();
        var meta = StoreUser();
        Relaunch();
        Until(() => Application.loadedLevelName == "MainPage");
        Until(() => UIManager.Instance.MusicPlayerCtrl.getState() == KplayerCtrl.PlayerState.Playing);
        Assert.Equal(BGMController.DefaultURI, PlayerPrefs.GetString("AudioURI"));

        ServerState.UserById(meta.UserID).Tokens.Clear();
        Relaunch();
        Until(() => Application.loadedLevelName == "Login");
    }

    [Fact]
    public void UmengPauseFollowsThePauseFlag()
    {
        Launch();
        var events = Umeng.Analytics.Events;
        events.Clear();
        // The expected list starts with onPause, so setting false while not paused must record
        // nothing.
        PlayerLoop.SetPause(false);
        PlayerLoop.SetPause(true);
        PlayerLoop.SetPause(false);
        Assert.Equal(new[] { "onPause ", "onResume UMENG_APP_KEY " + ServerURL.UmengChanel }, events);
    }
}
