/*
 * Drives the broadcaster's camera capture and stream push through LiveCaptureCtrl behind the
 * ICaptureCtrl interface. SetInfo subscribes to capture events and starts a 480x800 camera preview
 * into the screen's texture, and Play sets encoding parameters and starts pushing to the URL.
 * State moves from Stop to Record when preview starts, Loading when the push starts, and Player on
 * a successful connection. Any other event during Player sets Error. The owning screen polls
 * GetLivePlayerStast and calls ErrorHandle once on Error, which uses the last event code to offer
 * retry or exit through the OnBack callback.
 */
using UnityEngine;
using com.drarivel.LiveCapture;

public class UILiveCaptureCtrl : ICaptureCtrl
{
    private LivePlayerStast mLivePlayerStast = LivePlayerStast.Stop;
	private const string mMyType = "UILiveCaptureCtrl";
	private const float mFps = 25f;
	/// <summary>
	/// 400 * 1000 = 400000, passed to SetVideoRecordParams.
	/// </summary>
	private const int mVideoBitrate = 400*1000;
	private const int mSampleRate = 44100;
	private const int mChannelNum = 1;
	private const int mAudioBitrate = 48000;
	private const int mWidth = 480;
	private const int mHeight = 800;
	private LiveCaptureCtrl mLiveCaptureCtrl;
    /// <summary>
    /// Last event code from the capture library, which ErrorHandle reads to pick its dialog.
    /// </summary>
    private EventCode mWhat;

	#region 
	private UITexture mTex;
	private string Vid;
	private string Url;
    private System.Action<bool> OnBack;
	#endregion

	/// <summary>
	/// Camera index passed to StartPreview, toggled between 0 and 1 by ChangeCamera. It starts at
	/// 0.
	/// </summary>
	private int mFacing;
	private bool mPreviewStarted = false;
    /// <summary>
    /// The ctrl argument must be a LiveCaptureCtrl. Otherwise the method logs and returns before
    /// subscribing to events or starting preview.
    /// </summary>
    public void SetInfo(object ctrl,UITexture tex, string vid, string url, System.Action<bool> onBack)
	{
		OnBack = onBack;
		Url = url;
		Vid = vid;
		mTex = tex;
        mLiveCaptureCtrl = ctrl as LiveCaptureCtrl;
        if (mLiveCaptureCtrl == null)
        {
            Debug.LogError("类型传递错误");
            return;
        }
        mLiveCaptureCtrl.AddEventHandler((EventCode what, int ext) =>
        {
            mWhat = what;
            Debug.LogError("LiveEventHandlerType:" + mWhat);
            // A successful connection, or the enum's default value, counts as streaming and closes
            // both the connecting and the retry dialogs.
            if (EventCode.SenderConnectSuccess == what || what == default(EventCode))
            {
                mLivePlayerStast = LivePlayerStast.Player;
                dialogmanager.Instance.CloseDialog("UILiveCaptureCtrlPlay", false);
                dialogmanager.Instance.CloseDialog("UILiveCaptureCtrlPlayBox", false);
            }else{
                // Other events only mark an error once streaming has begun. Events during Record
                // or Loading leave the state unchanged.
                if(mLivePlayerStast == LivePlayerStast.Player){
                    mLivePlayerStast = LivePlayerStast.Error;
                }
            }
        });

		if (LivePlayerStast.Record != mLivePlayerStast)
		{
			int width = mWidth;
			int height = mHeight;
			mTex.gameObject.SetActive(true);
			mTex.mainTexture = new Texture2D(width, height, TextureFormat.ARGB32, false);
			mTex.mainTexture.filterMode = FilterMode.Bilinear;
			mTex.mainTexture.wrapMode = TextureWrapMode.Clamp;
			Debug.LogError("mLiveCaptureCtrl开始采集");
			// A return of 0 from StartPreview means success. Any other value shows a dialog whose
			// button exits through onBack(false).
			if (mLiveCaptureCtrl.StartPreview(mTex.mainTexture as Texture2D, mFacing, mWidth, mHeight,mFps) == 0)
			{
				mLivePlayerStast = LivePlayerStast.Record;
			}
	        else
	        {
	            dialogmanager.Instance.OpenCommonBox("您的设备不支持或者摄像头被禁用，请打开后尝试", null, ()=> {
	                onBack.Invoke(false);
	            }, null, "退出", true, true, null);
	        }
		}
	}

	public void Play()
	{

		if (mLiveCaptureCtrl != null)
		{
			mLiveCaptureCtrl.SetVideoRecordParams(mVideoBitrate);
			mLiveCaptureCtrl.SetAudioRecordParams(mSampleRate, mChannelNum, mAudioBitrate);
			mLiveCaptureCtrl.StartRecord(Url);
			mLivePlayerStast = LivePlayerStast.Loading;
            // The loading dialog is keyed "UILiveCaptureCtrlPlay". If it calls back with that key,
            // the push is stopped and the user can exit or retry. Retry calls Play again, which
            // restarts with the same settings.
            dialogmanager.Instance.OpenLoading(11, "UILiveCaptureCtrlPlay", delegate(string str){
                if ("UILiveCaptureCtrlPlay" == str)
                {
                    mLiveCaptureCtrl.StopRecord();
                    dialogmanager.Instance.CloseDialog(str, false);
                    dialogmanager.Instance.OpenCommonBox("与网络连接失败，请重试", delegate()
                    {
                        dialogmanager.Instance.CloseDialog("UILiveCaptureCtrlPlayBox", false);
                        if (OnBack != null)
                        {
                            OnBack(false);
                        }
                    }, ()=>{
                        dialogmanager.Instance.CloseDialog("UILiveCaptureCtrlPlayBox", false);
                        Play();
                    }, "退出", "重试", true, false,"UILiveCaptureCtrlPlayBox");
                }
            });
		}
		else
		{
			Debug.LogError("Error: 摄像头未接入成功");
		}
	}

	public void Stop()
	{
        // Recording is stopped only once it has reached Player or Error. The preview is always
        // stopped.
        if (mLivePlayerStast == LivePlayerStast.Player || mLivePlayerStast == LivePlayerStast.Error)
        {
            mLiveCaptureCtrl.StopRecord();
        }
        mLiveCaptureCtrl.StopPreview();
        mLivePlayerStast = LivePlayerStast.Stop;    
	}

	public void ChangeCamera()
	{
        int facing = GetFacing(mFacing);
        if (mLiveCaptureCtrl.IsCameraSupported(facing))
        {
            mFacing = facing;
            mLiveCaptureCtrl.StopPreview();
            // The preview restarts into the same texture with the new camera index.
            mLiveCaptureCtrl.StartPreview(mTex.mainTexture as Texture2D, mFacing, mWidth, mHeight, mFps);
        }
        else
        {
            dialogmanager.Instance.PopupFadeOutMessage("你的设备不支持", 0, 2.0f);
        }
	}

    /// <summary>
    /// Maps 0 to 1 and any other value to 0.
    /// </summary>
    private int GetFacing(int facing)
    {
        if (facing == 0)
        {
            return 1;
        }
        else
        {
            return 0;
        }
    }


	public void Cloce()
	{
		// With OnBack cleared, a later ErrorHandle or timeout dialog can no longer call back into
		// the closed screen.
		OnBack = null;
		Object.Destroy(mTex.mainTexture);
		mTex.gameObject.SetActive(false);
	}

    /// <summary>
    /// Acts only on the last event. A too-slow send offers exit (quit on the server, then
    /// OnBack(false)) or retry (stop the record, then Play). A denied connection or an I/O error
    /// quits from both buttons. Other codes do nothing.
    /// </summary>
    public void ErrorHandle()
    {
        if (mWhat == EventCode.SenderSendTooSlowError)
        {
            dialogmanager.Instance.OpenCommonBox("与网络连接失败，请重试", delegate()
            {
                LiveHttpComp.Instance.QuitLive(Vid, s => { }, null);
                if (OnBack != null)
                {
                    OnBack(false);
                }
            }, delegate()
            {
                Debug.LogError("kplayerCtrl从新连接");
                dialogmanager.Instance.OpenLoading(8);
                mLiveCaptureCtrl.StopRecord();
                Play();
            }, "退出", "重试", true, false, null);
        }
        else if (mWhat == EventCode.SenderConnectDenied || mWhat == EventCode.SenderIOError)
        {
            dialogmanager.Instance.OpenCommonBox("直播异常，请退出后重试", delegate()
            {
                LiveHttpComp.Instance.QuitLive(Vid, s => { }, null);
                if (OnBack != null)
                {
                    OnBack(false);
                }

            }, delegate()
            {
                LiveHttpComp.Instance.QuitLive(Vid, s => { }, null);
                if (OnBack != null)
                {
                    OnBack(false);
                }
            }, "终止", "退出", true, true, null);
        }
    }

	public string GetMyType()
	{
		return mMyType;
	}

	public LivePlayerStast GetLivePlayerStast()
	{
		return mLivePlayerStast;
	}
}
