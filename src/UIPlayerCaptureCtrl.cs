/*
 * Adapts a KplayerCtrl stream player to ICaptureCtrl for watching a live video. SetInfo stores the
 * URL, video id, texture and back callback and hooks the player's end-of-stream and state
 * listeners. Play starts playback under a loading dialog, and Cloce unhooks and releases the
 * player. Player states drive mLivePlayerStast, which callers read through GetLivePlayerStast.
 * When the stream ends, the live list is fetched to see whether this video is still listed; if it
 * isn't, the user is told and sent back through OnBack.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIPlayerCaptureCtrl : ICaptureCtrl
{
    private const string mMyType = "UIPlayerCaptureCtrl";
    private const float mFps = 25.0f;
    private const int mVideoBitrate = 400000;
    private const int mSampleRate = 44100;
    private const int mChannelNum = 1;
    private const int mAudioBitrate = 48000;
    private const int mWidth = 480;
    private const int mHeight = 800;
    private KplayerCtrl mKplayerCtrl;
    private UITexture mTex;
    private string Url;
    private string Vid;
    /// <summary>
    /// Status reported to callers. It is Record after SetInfo and Loading after Play, becomes
    /// Player once playback runs, and falls back to Loading or Error on buffering, error or end of
    /// stream.
    /// </summary>
    private LivePlayerStast mLivePlayerStast;
    private Action<bool> OnBack;
    private int mFacing;
    private bool mPreviewStarted;

    public UIPlayerCaptureCtrl()
    {

    }

    /// <summary>
    /// ctrl must be a KplayerCtrl; otherwise the method logs and returns early, leaving the player
    /// unset and the listeners unhooked.
    /// </summary>
    public void SetInfo(object ctrl, UITexture tex, string vid, string url, Action<bool> onBack)
    {
        this.OnBack = onBack;
        Url = url;
        Vid = vid;
        mTex = tex;
        mKplayerCtrl = ctrl as KplayerCtrl;

        if (mKplayerCtrl == null)
        {
            UnityEngine.Debug.LogError("类型传递错误");
            return;
        }
        mKplayerCtrl.init();
        mKplayerCtrl.mOnEOSListener += OnEOSListener;
        mKplayerCtrl.mOnStateChangedListener += OnPlayerState;
        mLivePlayerStast = LivePlayerStast.Record;
    }

    /// <summary>
    /// Last state reported by the player, read by ErrorHandle.
    /// </summary>
    KplayerCtrl.PlayerState mPlayerState;
    public void Play()
    {
        if (mKplayerCtrl == null)
        {
            UnityEngine.Debug.LogError("类型传递错误");
            return;
        }
        // The callback acts only for its own key. It swaps the loading dialog for a keyed
        // exit/retry box, which OnPlayerState also closes once playback begins.
        dialogmanager.Instance.OpenLoading(8.0f, "mKplayerCtrlPlay", (str) =>
        {
            if (str == "mKplayerCtrlPlay")
            {
                dialogmanager.Instance.CloseDialog(str, false);
                dialogmanager.Instance.OpenCommonBox("网络连接失败，请重试", () =>
                {
                    if (this.OnBack != null)
                    {
                        this.OnBack(true);
                    }
                    dialogmanager.Instance.CloseDialog("mKplayerCtrlPlayBox", false);
                }, () =>
                {
                    // Retry closes the current connection first. Play then opens a new loading
                    // dialog and restarts from the stored URL.
                    mKplayerCtrl.close();
                    Play();
                    dialogmanager.Instance.CloseDialog("mKplayerCtrlPlayBox", false);
                }
                , "退出", "重试", false, false, "mKplayerCtrlPlayBox");
            }
        });
        mKplayerCtrl.setUri(Url);
        mKplayerCtrl.start();
        // Stays Loading until OnPlayerState sees Playing.
        mLivePlayerStast = LivePlayerStast.Loading;
    }
    public void Stop()
    {
        mKplayerCtrl.stop();
        mLivePlayerStast = LivePlayerStast.Stop;
    }

    public void ChangeCamera()
    {

    }
    public void Cloce()
    {
        OnBack = null;
        mKplayerCtrl.mOnEOSListener -= OnEOSListener;
        mKplayerCtrl.mOnStateChangedListener -= OnPlayerState;
        mKplayerCtrl.release();
    }



    public string GetMyType()
    {
        return mMyType;
    }

    public LivePlayerStast GetLivePlayerStast()
    {
        return mLivePlayerStast;
    }

    public void ErrorHandle()
    {
        // Offers exit or retry only when the last player state is Buffering, Error or Stopped.
        // Otherwise it does nothing.
        if (mPlayerState == KplayerCtrl.PlayerState.Buffering ||
            mPlayerState == KplayerCtrl.PlayerState.Error||
            mPlayerState == KplayerCtrl.PlayerState.Stopped)
        {
            dialogmanager.Instance.OpenCommonBox("与网络连接失败，请重试",()=>
            {
                UnityEngine.Debug.LogError("kplayerCtrl从新连接");
                // Exit closes the player before calling OnBack. Retry calls Play directly, without
                // closing first.
                mKplayerCtrl.close();
                if (OnBack != null)
                {
                    OnBack(true);
                }
            }
            , () =>
            {
                Play();
            }
            , "退出", "重试", false, false, null);
        }
    }

    private void OnPlayerState(KplayerCtrl.PlayerState state)
    {
        mPlayerState = state;
        UnityEngine.Debug.LogError("PlayerState<" + mPlayerState.ToString() + ">");
        // Playing closes all three dialogs this class opens: loading, retry box and buffering.
        if (mPlayerState == KplayerCtrl.PlayerState.Playing)
        {
            mLivePlayerStast = LivePlayerStast.Player;
            dialogmanager.Instance.CloseDialog("mKplayerCtrlPlay",false);
            dialogmanager.Instance.CloseDialog("mKplayerCtrlPlayBox", false);
            dialogmanager.Instance.CloseDialog("PlayerCtrlBuffering", false);
        }
        // Buffering opens its own dialog only after playback had started, and drops the status to
        // Loading. If that dialog's callback fires, the status becomes Error.
        if (mPlayerState == KplayerCtrl.PlayerState.Buffering)
        {
            if (mLivePlayerStast == LivePlayerStast.Player)
            {
                mLivePlayerStast = LivePlayerStast.Loading;
                dialogmanager.Instance.OpenLoading(11.0f, "PlayerCtrlBuffering", (str) =>
                {
                    dialogmanager.Instance.CloseDialog(str, false);
                    mLivePlayerStast = LivePlayerStast.Error;
                });
            }
            
        }
        else if (mPlayerState == KplayerCtrl.PlayerState.Error)
        {
            // An Error state changes the status only when it was Player.
            if (mLivePlayerStast == LivePlayerStast.Player)
            {
                mLivePlayerStast = LivePlayerStast.Error;
            }
        }
    }
    private void OnEOSListener()
    {
        // Without network, an end of stream is treated as an error right away. Otherwise the live
        // list decides.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            if(mLivePlayerStast!=LivePlayerStast.Error)
            mLivePlayerStast = LivePlayerStast.Error;
            return;
        }
        Manager<LiveHttpComp>.Instance.GetLiveList(OnBannerInfos, null);
    }

    /// <summary>
    /// Closes the open dialog, then looks for an entry whose VideoId equals Vid. If none is found,
    /// both dialog buttons return through OnBack. If the video is still listed, the end is treated
    /// as a playback error.
    /// </summary>
    private void OnBannerInfos(List<VideoInfo> infos)
    {
        dialogmanager.Instance.CloseDialog(true);
        VideoInfo videoInfo = null;
        videoInfo = infos.Find((video) => { return video.VideoId == Vid; });
        if (videoInfo == null)
        {
            dialogmanager.Instance.OpenCommonBox("播主下班了，大家转移阵地吧", () =>
            {
                if (this.OnBack != null)
                {
                    this.OnBack(true);
                }
            }
            , () =>
            {
                if (this.OnBack != null)
                {
                    this.OnBack(true);
                }
            }, "退出", "退出", true, true, null);
        }
        else
        {
            if(mLivePlayerStast!=LivePlayerStast.Error)
            mLivePlayerStast = LivePlayerStast.Error;
        }
    }
}
