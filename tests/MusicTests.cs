/*
 * Tests background music, the device song scan and the music player dialog, all driven through
 * GetAudios' player. KplayerCtrl.Durations is a static table of stream lengths by URI; tests fill
 * it before playback and Dispose clears it. Songs are files written into the media folder, and the
 * WAV and MP3 builders make files whose lengths the scan must read. MusicPlayerPrefab registers
 * the dialog that clicking the music item opens. Click drives the menu items.
 */
using System.IO;
using System.Linq;
using System.Text;
using com.drarivel.medialist;
using UnityEngine;
using Xunit;
using S = KplayerCtrl.PlayerState;

public class MusicTests : SceneTest
{
    static KplayerCtrl Player { get { return GetAudios.Instance.playerCtrl; } }

    /// <summary>Songs (empty files) in the phone's media folder; their ids, the paths.</summary>
    static string[] Songs(params string[] titles)
    {
        // Each file holds 64 zero bytes, since only its name and path matter here. The returned
        // paths follow the order of titles, and the scan uses them as song ids.
        Directory.CreateDirectory(MediaListJson.MediaFolder);
        return titles.Select(t => { var p = Path.Combine(MediaListJson.MediaFolder, t + ".mp3"); File.WriteAllBytes(p, new byte[64]); return p; }).ToArray();
    }

    /// <summary>A silent 8 kHz mono PCM WAV of the given length.</summary>
    static byte[] Wav(int seconds)
    {
        // One byte per sample at 8000 samples a second, so 42 seconds give 336000 data bytes.
        int n = 8000 * seconds;
        var ms = new MemoryStream();
        var w = new BinaryWriter(ms);
        // The RIFF size counts everything after that field: the 36 bytes of header that follow,
        // plus the data.
        w.Write(Encoding.ASCII.GetBytes("RIFF")); w.Write(36 + n); w.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
        // Format chunk: size 16, PCM, one channel, 8000 Hz, 8000 bytes a second, 1-byte blocks, 8
        // bits a sample.
        w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(8000); w.Write(8000); w.Write((short)1); w.Write((short)8);
        w.Write(Encoding.ASCII.GetBytes("data")); w.Write(n); w.Write(new byte[n]);
        return ms.ToArray();
    }

    /// <summary>An MP3 of silent 417-byte frames (MPEG-1 layer III, 128 kbit/s: 16000 bytes a second, 44.1 kHz) at least seconds long.</summary>
    static byte[] Mp3(int seconds)
    {
        var frame = new byte[417];
        frame[0] = 0xFF; frame[1] = 0xFB; frame[2] = 0x90;
        // The frame count rounds up. For 3 seconds, (48000 + 416) / 417 = 116 frames, or 48372
        // bytes, which covers 48000.
        return Enumerable.Repeat(frame, (seconds * 16000 + 416) / 417).SelectMany(f => f).ToArray();
    }

    static T Node<T>(GameObject parent, string name) where T : Component { return Child(parent, name).AddComponent<T>(); }

    /// <summary>Prefabs/Music/MusicPlayer as the prefab holds it, with its list row prefab.</summary>
    static void MusicPlayerPrefab()
    {
        // The row prefab's four children are looked up by name and wired into MusicListItem.
        var row = Resources.NewPrefab("Prefabs/Music/MusicListItem");
        foreach (var n in new[] { "BG", "TName", "TStarName", "TTime" }) Child(row, n);
        var item = row.AddComponent<MusicListItem>();
        item.Bg = row.transform.Find("BG").gameObject.AddComponent<UISprite>();
        item.tName = row.transform.Find("TName").gameObject.AddComponent<UILabel>();
        item.tStarName = row.transform.Find("TStarName").gameObject.AddComponent<UILabel>();
        item.tTime = row.transform.Find("TTime").gameObject.AddComponent<UILabel>();

        var prefab = Resources.NewPrefab("Prefabs/Music/MusicPlayer");
        var player = Child(prefab, "Player");
        var list = Child(prefab, "MusicList");
        var uiList = Child(list, "UIList");
        var grid = Child(uiList, "uiGrig");
        foreach (var n in new[] { "TName", "TTime", "TOverTime", "BtnPlay", "ProgressBar", "musicprogress" }) Child(player, n);
        var listName = Child(list, "TName");
        foreach (var n in new[] { "TName", "TTime", "TOverTime" }) player.transform.Find(n).gameObject.AddComponent<UILabel>();
        player.transform.Find("BtnPlay").gameObject.AddComponent<UISprite>();
        player.transform.Find("ProgressBar").gameObject.AddComponent<UISprite>();
        player.transform.Find("musicprogress").gameObject.AddComponent<UISlider>();
        listName.AddComponent<UILabel>();
        uiList.AddComponent<UIPanel>();
        grid.AddComponent<UIGrid>();
        prefab.AddComponent<UIPanel>();
        // The dialog gets the row prefab and makes one row per song in the grid.
        prefab.AddComponent<MusicPlayer>().musicListItem = item;
    }

    static GameObject Click(string item)
    {
        var go = new GameObject(item);
        // Builds an object named after a menu item, with a Pressed child, and sends it OnClick;
        // these tests pick the action by the object's name.
        Child(go, "Pressed");
        go.AddComponent<ItemClick>();
        go.SendMessage("OnClick");
        return go;
    }

    public override void Dispose()
    {
        // Clears the duration table so lengths set in one test do not carry into the next.
        KplayerCtrl.Durations.Clear();
        base.Dispose();
    }

    [Fact]
    public void U1_BackgroundMusicLoopsPausesAndFollowsFocus()
    {
        // The default background stream is made 1000 ms long.
        KplayerCtrl.Durations[BGMController.DefaultURI] = 1000;
        Launch();
        GetAudios.Instance.MusicStart();
        // Starting music stores the default URI and switches AudioOn to 1.
        Assert.Equal("Hut.mp3", PlayerPrefs.GetString("AudioURI"));
        Assert.Equal(1, PlayerPrefs.GetInt("AudioOn"));
        Until(() => Player.getState() == S.Playing);
        PlayerLoop.Frames(45); // past the end of the 1 s stream: Loop starts it again
        Assert.Equal(S.Playing, Player.getState());
        // A time strictly between the ends shows the stream started again instead of stopping.
        Assert.InRange(Player.getTime(), 1, 999);

        // Losing focus pauses playback and regaining it resumes, unless the music was already
        // paused before the focus loss.
        PlayerLoop.SetFocus(false);
        Assert.Equal(S.Paused, Player.getState());
        PlayerLoop.SetFocus(true);
        Assert.Equal(S.Playing, Player.getState());
        BGMController.PauseBGM(Player); // paused before the focus loss: stays paused
        PlayerLoop.SetFocus(false);
        PlayerLoop.SetFocus(true);
        Assert.Equal(S.Paused, Player.getState());
        BGMController.ResumeBGM(Player);
        Assert.Equal(S.Playing, Player.getState());

        // While music is disabled, resume does nothing and AudioOn reads 0. EnableBGM starts again
        // at the given position, 500 ms.
        BGMController.DisableBGM(Player);
        BGMController.ResumeBGM(Player);
        Assert.Equal(S.Paused, Player.getState());
        Assert.Equal(0, PlayerPrefs.GetInt("AudioOn"));
        BGMController.EnableBGM(Player, 500);
        Assert.Equal(S.Playing, Player.getState());
        Assert.Equal(500, Player.getTime());
        BGMController.DisableBGM(Player);
        GetAudios.Instance.MusicStart(); // music off: closed, not started
        Assert.Equal(S.Stopped, Player.getState());
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void U2_AudioScanAppendsNewSongsOnce()
    {
        Launch();
        // Files are made Beta first, but the list holds default, Alpha, Beta, the same order as
        // the titles.
        var songs = Songs("Beta", "Alpha");
        var list = Manager<GameData>.Instance.AudioList;
        GetAudios.Instance.GetAudio();
        Until(() => list.Count == 3 && list[2] != null); // added on a pool thread: Count grows before the item is stored
        // The first entry is the built-in default, id a0001; scanned songs use their file paths as
        // ids and uris.
        Assert.Equal(new[] { "a0001", songs[1], songs[0] }, list.Select(a => a.id));
        Assert.Equal(new[] { "default", "Alpha", "Beta" }, list.Select(a => a.title));
        Assert.Equal(songs[1], list[1].uri);

        // A second scan appends only the new file, so the count goes from 3 to 4 and no song
        // appears twice.
        var gamma = Songs("Gamma")[0];
        GetAudios.Instance.GetAudio();
        Until(() => list.Count > 3 && list[list.Count - 1]?.id == gamma);
        Assert.Equal(4, list.Count);
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void U3_MusicPlayerDialogPlaysSeeksAndSelects()
    {
        MusicPlayerPrefab();
        Launch();
        var songs = Songs("Alpha", "Beta");
        // Only Beta gets a length, 60000 ms.
        KplayerCtrl.Durations[songs[1]] = 60000;
        GetAudios.Instance.MusicStart();
        var menu = new GameObject("Menu");
        menu.SetActive(false);
        // MusicTS starts active here. The test expects it still active while the default song
        // plays and inactive once Beta is chosen.
        menu.AddComponent<MusicTs>().MusicTS = Child(menu, "MusicTS");
        menu.SetActive(true);

        Click("music");
        MusicPlayer mp = null;
        System.Func<string, Transform> at = p => mp.transform.Find(p);
        System.Func<string, string> text = p => at(p).GetComponent<UILabel>().text;
        // The click opens the dialog through the dialog manager's queue, and the test reads the
        // MusicPlayer from its only entry.
        Until(() => dialogmanager.Instance.QueueCount() == 1);
        mp = dialogmanager.Instance.dialogQueue[0].go.GetComponent<MusicPlayer>();
        Until(() => text("Player/TName") == "default");
        var slider = at("Player/musicprogress").GetComponent<UISlider>();
        var icon = at("Player/BtnPlay").GetComponent<UISprite>();
        // After 75 frames the labels read 0:02 elapsed of 3:00, and the slider equals elapsed time
        // over 180000 ms.
        PlayerLoop.Frames(75);
        Assert.Equal("0:02", text("Player/TTime"));
        Assert.Equal("3:00", text("Player/TOverTime"));
        Assert.Equal((float)Player.getTime() / 180000, slider.value, 3);
        Assert.Equal("MusicPause", icon.spriteName);
        Assert.True(menu.transform.Find("MusicTS").gameObject.activeSelf);

        // BtnPlay toggles: a pause swaps the icon to MusicPlay and records AudioOn 0, and a second
        // press undoes both.
        mp.BtnPlay();
        PlayerLoop.Frame();
        Assert.Equal(S.Paused, Player.getState());
        Assert.Equal("MusicPlay", icon.spriteName);
        Assert.Equal(0, PlayerPrefs.GetInt("AudioOn"));
        mp.BtnPlay();
        PlayerLoop.Frame();
        Assert.Equal(S.Playing, Player.getState());
        Assert.Equal("MusicPause", icon.spriteName);

        // Seeking is down, move the slider, apply, up: 0.5 of 180000 ms lands at 90000.
        mp.SetMouseDown();
        slider.value = 0.5f;
        mp.SetPlayProgress();
        mp.SetMouseUP();
        Assert.Equal(90000, Player.getTime());

        var list = Manager<GameData>.Instance.AudioList;
        // Waits until the scan has stored both songs after the default one.
        Until(() => list.Count == 3 && list[2] != null);
        // The list replaces the player view, one row per song.
        mp.BtnGetMusicList();
        var grid = at("MusicList/UIList/uiGrig");
        Assert.Equal(3, grid.childCount);
        Assert.False(at("Player").gameObject.activeSelf);
        var beta = grid.GetChild(2);
        // With no singer stored the row shows <unknown>, and the empty file gives 0:00.
        Assert.Equal(new[] { "Beta", "演唱家:<unknown>", "0:00" }, new[] { "TName", "TStarName", "TTime" }.Select(n => beta.Find(n).GetComponent<UILabel>().text));
        beta.GetComponent<MusicListItem>().SelectMysuc();
        // Selecting stores the path as both URI and id, plus the title and singer, and plays the
        // song at the length from the table.
        Assert.Equal(new[] { songs[1], songs[1], "Beta", "<unknown>" }, new[] { "AudioURI", "AudioId", "Title", "Singer" }.Select(k => PlayerPrefs.GetString(k)));
        Assert.Equal("Beta", text("Player/TName"));
        Assert.True(at("Player").gameObject.activeSelf);
        Until(() => Player.getState() == S.Playing);
        Assert.Equal(60000, Player.getDuration());
        Assert.False(menu.transform.Find("MusicTS").gameObject.activeSelf);

        PlayerLoop.Frames(30);
        mp.BtnGetMusicList(); // the current song only closes the list
        Assert.Equal(3, grid.childCount);
        // Choosing the song already playing does not restart it, so the time stays past 900 ms.
        beta.GetComponent<MusicListItem>().SelectMysuc();
        Assert.Equal(S.Playing, Player.getState());
        Assert.InRange(Player.getTime(), 900, 60000);
        Assert.True(at("Player").gameObject.activeSelf);

        // Closing empties the queue at once; the object is destroyed afterwards.
        mp.BtnClose();
        Assert.Equal(0, dialogmanager.Instance.QueueCount());
        Until(() => !mp);
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void U2_DeviceSongsShowTheirLengthAndPlayForIt()
    {
        MusicPlayerPrefab();
        Launch();
        Directory.CreateDirectory(MediaListJson.MediaFolder);
        var wav = Path.Combine(MediaListJson.MediaFolder, "Long.wav");
        // A 42 s WAV and a 3 s MP3; their rows show 0:42 and 0:03, with Long before Short.
        File.WriteAllBytes(wav, Wav(42));
        File.WriteAllBytes(Path.Combine(MediaListJson.MediaFolder, "Short.mp3"), Mp3(3));
        GetAudios.Instance.MusicStart();
        Click("music");
        var list = Manager<GameData>.Instance.AudioList;
        Until(() => list.Count == 3 && list[2] != null);
        var mp = dialogmanager.Instance.dialogQueue[0].go.GetComponent<MusicPlayer>();
        mp.BtnGetMusicList();
        var grid = mp.transform.Find("MusicList/UIList/uiGrig");
        Assert.Equal(new[] { "0:42", "0:03" }, new[] { 1, 2 }.Select(i => grid.GetChild(i).Find("TTime").GetComponent<UILabel>().text));

        grid.GetChild(1).GetComponent<MusicListItem>().SelectMysuc();
        // Selecting stores the song's length in ms.
        Assert.Equal(42000, PlayerPrefs.GetInt("AudioDuration"));
        Until(() => Player.getState() == S.Playing);
        // 80 frames of 0.5 s take 40 s, so the time lies just under the 42 s end.
        PlayerLoop.Frames(80, 0.5f);
        Assert.Equal(wav, PlayerPrefs.GetString("AudioURI"));
        Assert.InRange(Player.getTime(), 39000, 41999);
        Until(() => Player.getTime() < 3000 && Player.getState() == S.Playing, 5); // ended at 42 s, started again
        Assert.Empty(PlayerLoop.Exceptions);
    }

    [Fact]
    public void U3_OtherMenuItems()
    {
        Launch();
        // A stored user and a relaunch reach MainPage through auto-login, with music playing.
        StoreUser();
        Relaunch();
        Until(() => Application.loadedLevelName == "MainPage" && Player.getState() == S.Playing);
        // Registers the notice and call-us prefabs before the video and sign items below are
        // clicked.
        Resources.NewPrefab("Prefabs/notice/Notice").AddComponent<UIPanel>();
        Resources.NewPrefab("Prefabs/MainGalaxy/CallusPage").AddComponent<UIPanel>();
        var dialogs = dialogmanager.Instance;
        foreach (var item in new[] { "video", "sign" })
        {
            Click(item);
            Assert.Equal(1, dialogs.QueueCount());
            // The back event closes the dialog the click opened.
            Manager<AndroidBack>.Instance.OnBackEvt();
            Assert.Equal(0, dialogs.QueueCount());
        }
        // Clearing the call log first lets Contains see only the menu click.
        AndroidJavaObject.Calls.Clear();
        Click("menu");
        Assert.Contains("com.umeng.fb.FeedbackAgent.startFeedbackActivity", AndroidJavaObject.Calls);
        // This item opens nothing; it only shows a fade-out message.
        Click("mes");
        Assert.Equal("功能暂未开放，敬请期待", dialogs.transform.Find("FadeOutMessage/Label").GetComponent<UILabel>().text);

        Click("login");
        var box = dialogs.transform.Find("CommonBox");
        Assert.Equal("确定登出账号？", box.Find("Message").GetComponent<UILabel>().text);
        // Confirming logout stops music, deletes the stored users and returns to the Login scene.
        box.Find("BtnOk").SendMessage("OnClick");
        Assert.Equal(S.Stopped, Player.getState());
        Assert.Empty(Dao.Instance.Box.Select<UserMeta>("from " + BoxTableNames.UserMetas));
        Until(() => Application.loadedLevelName == "Login");
        Assert.Empty(PlayerLoop.Exceptions);
    }
}
