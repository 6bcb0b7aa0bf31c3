/*
 * Drives a music player panel and its song list on top of a KplayerCtrl. SetPlayer supplies the
 * controller and the songs. If the controller is missing, Update looks it up on KVideoManager;
 * while playing, and while the slider is not held, it moves the slider and the elapsed-time label.
 * Play, pause, seeking and song changes go through BGMController and the controller. The list rows
 * are built once per song id, and both panels close through AndroidBack back events.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using com.drarivel.medialist;

/// <summary>
/// 音频播放插件. 
/// </summary>
public class MusicPlayer : MonoBehaviour
{

    private KplayerCtrl mPlayerCtrl;
    private List<AudioItem> mAudioList;
    /// <summary>
    /// Holds the ids already added to the grid, so reopening the list does not add duplicate rows.
    /// </summary>
    private List<string> mMmusics = new List<string>();
    private AudioItem mAudio;
    /// <summary>
    /// True while the slider is held. Update stops writing the slider then, and SetPlayProgress
    /// seeks only in that state.
    /// </summary>
    private bool StarProgress;


    //Player上的组件
    private Transform player;
    private UILabel tName;
    private UILabel tTime;
    private UILabel tOverTime;
    private UISprite btnPlay;
    private UISprite uiProgress;
    private UISlider uiSlider;

    public MusicListItem musicListItem;

    //MusicList上的组件
    private Transform musicList;
    private UIGrid grid;
    private UILabel tListName;

    private long mAudioTime;

    //初始化控件
    void Awake()
    {
        mAudioList = new List<AudioItem>();
        //player上的组件
        player = transform.Find("Player");
        tName = player.transform.Find("TName").GetComponent<UILabel>();
        tTime = player.transform.Find("TTime").GetComponent<UILabel>();
        tOverTime = player.transform.Find("TOverTime").GetComponent<UILabel>();
        btnPlay = player.transform.Find("BtnPlay").GetComponent<UISprite>();
        uiProgress = player.transform.Find("ProgressBar").GetComponent<UISprite>();
        uiSlider = player.transform.Find("musicprogress").GetComponent<UISlider>();

        //musicList上的组件
        musicList = transform.Find("MusicList");
        tListName = musicList.transform.Find("TName").GetComponent<UILabel>();
        grid = musicList.transform.Find("UIList/uiGrig").GetComponent<UIGrid>();
        // The list starts hidden; BtnGetMusicList shows it and OnMusicListBack hides it again.
        musicList.gameObject.SetActive(false);

        // The back event for the whole player closes the top dialog.
        Manager<AndroidBack>.Instance.AddBackEvt("MusicPlayer", OnMusicPlayerBack);
    }



    void Update()
    {
        if (mPlayerCtrl == null)
        {
            GameObject videoManager = GameObject.Find("KVideoManager");
            if (videoManager != null) mPlayerCtrl = videoManager.GetComponent<KplayerCtrl>();
        }
        if (mPlayerCtrl != null && isPlaying() == true && StarProgress == false)
        {
            // The slider shows elapsed time over duration; for example, 90000 of 180000 ms gives
            // 0.5.
            uiSlider.value = (float)mPlayerCtrl.getTime() / ((float)mPlayerCtrl.getDuration());
            tTime.text = GetTimeString(mPlayerCtrl.getTime());
        }
    }

    IEnumerator UpdatePlayerIcon()
    {
        // The icon is chosen from the controller state at the end of the frame, not at the moment
        // the coroutine starts.
        yield return new WaitForEndOfFrame();
        
        btnPlay.spriteName = isNotPlay() ? "MusicPlay" : "MusicPause";
    }

    /// <summary>
    /// 是否在停止/停止/暂停状态
    /// </summary>
    private bool isNotPlay() { return mPlayerCtrl.getState() == KplayerCtrl.PlayerState.Uninited || mPlayerCtrl.getState() == KplayerCtrl.PlayerState.Stopped || mPlayerCtrl.getState() == KplayerCtrl.PlayerState.Paused; }


    /// <summary>
    /// 初始化播放器 
    /// </summary>
    /// <param name="playerCtrl">player控制器</param>
    /// <param name="audioList">歌曲单</param>
    /// <param name="audio">初始化的歌曲</param>
    public void SetPlayer(KplayerCtrl playerCtrl, List<AudioItem> audioList, AudioItem audio = null)
    {
        Debug.Log("PlayerCtrl" + playerCtrl == null);
        mPlayerCtrl = playerCtrl;
        Debug.Log("mPlayerCtrl" + mPlayerCtrl==null);
        Debug.LogError(audioList == null);
        mAudioList = audioList;
        mAudio = audio;
        StartCoroutine(UpdatePlayerIcon());
        // isStart is true here, so only the labels are filled and playback is not restarted.
        if (audio != null) SelectMusic(audio, true);
    }

    

    /// <summary>
    /// 是否播放状态
    /// </summary>
    private bool isPlaying() { return mPlayerCtrl.getState() == KplayerCtrl.PlayerState.Playing || mPlayerCtrl.getState() == KplayerCtrl.PlayerState.Buffering; }

    #region 播放面板上的方法

    /// <summary>
    /// Player上的方法
    /// </summary>
    public void BtnPlay()
    {
        // Resumes from the slider position; for example, a slider at 0.25 with a 200000 ms
        // duration starts at 50000 ms.
        if (!isPlaying()) BGMController.EnableBGM(mPlayerCtrl, (long)(uiSlider.value * (float)mPlayerCtrl.getDuration()));
        else BGMController.DisableBGM(mPlayerCtrl);
        StartCoroutine(UpdatePlayerIcon());
    }
    /// <summary>
    /// 设置播放进度
    /// </summary>
    public void SetPlayProgress()
    {
        if (mPlayerCtrl != null && isPlaying() == true && StarProgress == true)
        {
            Debug.LogError("set play progress");
            mPlayerCtrl.setTime((long)(uiSlider.value * (float)mPlayerCtrl.getDuration()));
        }
    }
    /// <summary>
    /// 按下时
    /// </summary>
    public void SetMouseDown()
    {
        Debug.Log("mousedown");
        StarProgress = true;
        Debug.Log(StarProgress);
    }
    /// <summary>
    /// 松开时
    /// </summary>
    public void SetMouseUP()
    {
        StarProgress = false;
    }

    /// <summary>
    /// Player上的方法  获取音乐列表
    /// </summary>
    public void BtnGetMusicList()
    {
        // Registered on every open, so the next back event returns to the player panel instead of
        // closing it.
        Manager<AndroidBack>.Instance.AddBackEvt("MusicList", OnMusicListBack);
        player.gameObject.SetActive(false);
        musicList.gameObject.SetActive(true);
        // Puts the list's clipping panel one depth above this panel, so it draws on top.
        grid.transform.parent.GetComponent<UIPanel>().depth = this.gameObject.GetComponent<UIPanel>().depth + 1;        
        for (int i = 0; i < mAudioList.Count; i++)
        {
            if (!mMmusics.Contains(mAudioList[i].id))
            {
                GameObject go = NGUITools.AddChild(grid.gameObject, this.musicListItem.gameObject);
                grid.AddChild(go.transform);
                MusicListItem musicListItem = go.GetComponent<MusicListItem>();
                // Row parity comes from the index in mAudioList, so skipping ids already added
                // does not shift the alternating style.
                bool IsJiou = i % 2 == 0 ? true : false;
                musicListItem.SetInie(mAudioList[i].id, mAudioList[i].title, "演唱家:" + mAudioList[i].artist,
                    GetTimeString(mAudioList[i].duration), SelectMusic,IsJiou);
                mMmusics.Add(mAudioList[i].id);
            }
        }
        grid.enabled = true;
        StartCoroutine(ChangeMusicPos());
    }

    private IEnumerator ChangeMusicPos()
    {
        yield return new WaitForSeconds(0.1f);
        // After 0.1 seconds of layout, if the first row's BG is outside the visible area, the grid
        // moves to y = -300.
        if (grid.transform.childCount > 0 && grid.transform.parent.GetComponent<UIPanel>().IsVisible(grid.GetChild(0).Find("BG").GetComponent<UIWidget>())==false)
        {
            grid.transform.localPosition = new Vector3(0,-300,0);
        }
    }

    private void OnMusicPlayerBack(object[] obj)
    {
        dialogmanager.Instance.CloseDialog(true);
    }

    /// <summary>
    /// Player上的方法 关闭按钮
    /// </summary>
    public void BtnClose() { Manager<AndroidBack>.Instance.OnBackEvt(); }

    #endregion

    #region 音乐列表上的方法
    /// <summary>
    /// 选择音乐
    /// </summary>
    /// <param name="id">Id.</param>
    public void SelectMusic(string id)
    {
        Debug.Log("12312312312::::" + id);
        AudioItem audio = mAudioList.Find(item => { return item.id == id; });
        Debug.LogError("audio" + (audio != null ? audio.uri : null));
        // Ids that are not in the current list fall back to GameData's lookup.
        if (audio == null) audio = Manager<GameData>.Instance.GetAudioM(id);
        SelectMusic(audio);
    }
    /// <summary>
    /// 设置歌曲 
    /// </summary>
    /// <param name="audio">Audio.</param>
    private void SelectMusic(AudioItem Audio, bool isStart = false)
    {
        mAudio = Audio;
        // Writes "default" into the item itself, so later uses of the title also see it.
        if (string.IsNullOrEmpty(mAudio.title))
        {
            mAudio.title = "default";
        }
        tName.text = mAudio.title;
        tTime.text = GetTimeString(mPlayerCtrl.getTime());
        tOverTime.text = GetTimeString(mPlayerCtrl.getDuration());
        if (!isStart)
        {
            // Picking the song whose id is saved under AudioId only closes the list and does not
            // restart playback.
            if (mAudio.id == PlayerPrefs.GetString("AudioId"))
            {
                Back();
                return;
            }
            // An empty uri selects the default background music.
            if (string.IsNullOrEmpty(mAudio.uri))
            {
                BGMController.SetDefaultBGM();
            }
            else
            {
                BGMController.SetBGMURI(mAudio.uri, mAudio.id, (int)mAudio.duration, mAudio.artist, mAudio.title);
            }
            BGMController.StartBGM(mPlayerCtrl);
            // If the controller is still paused after StartBGM, BtnPlay resumes it and refreshes
            // the icon.
            if (mPlayerCtrl.getState() == KplayerCtrl.PlayerState.Paused)
            {
                BtnPlay();
            }
            Back();
        }
    }

    private void OnMusicListBack(object[] obj)
    {
        player.gameObject.SetActive(true);
        musicList.gameObject.SetActive(false);
        StartCoroutine(UpdatePlayerIcon());
    }
    /// <summary>
    /// 音乐列表 返回上个界面
    /// </summary>
    public void Back()
    {
        Manager<AndroidBack>.Instance.OnBackEvt();
    }
    #endregion

    private string GetTimeString(long time)
    {
        // Converts milliseconds to m:ss, with minutes wrapping at one hour; for example, 3725000
        // ms gives 2 minutes and 5 seconds, shown as "2:05".
        int min = (int)(time % (60 * 60 * 1000) / (60 * 1000));
        int sec = (int)(time % (60 * 1000) / (1000));
        string secstr = sec.ToString();
        if (sec < 10)
        {
            secstr = "0" + sec;
        }
        return min + ":" + secstr;
    }
}
