/*
 * Runs the live-streaming screen, where a user browses a list of streams to watch or gets a
 * channel and broadcasts from the camera. Opening the screen asks the server for a featured video,
 * and that reply then fetches the stream list, which is refreshed every 60 seconds while nothing
 * is playing. Choosing a stream or getting a channel builds an ICaptureCtrl: UILiveCaptureCtrl for
 * broadcasting, UIPlayerCaptureCtrl for watching. Update polls that controller every frame to
 * drive the status label, the heartbeat, the three-minute limit and error handling. Leaving goes
 * through the back-event system to Back, and BackSetData returns the screen to its opening state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using com.drarivel.LiveCapture;

public class UILive : SceneMain
{
	#region 文件更改
	public LiveCaptureCtrl mLiveCaptureCtrl;//直播工具
	public KplayerCtrl kplayerCtrl;//播放器
	public UITexture mTex;//直播时背景的展示
	public GameObject mMainPaga;
    public LiveListItem mLiveListItem;
	#endregion
	#region 参数
	private string tile;
	#endregion

	/// <summary>
	/// Set only by OnLiveChannel. The heartbeat, the time limit, BtnStartLive and the quit calls
	/// read its VideoId and VIPPasswd.
	/// </summary>
	private LiveChannel iLiveChannel;//直播通道邀请码返回的大礼包
	private List<LiveListItem> mLiveListItems = new List<LiveListItem>();
	private Transform StartLive;
	public UIGrid uiGrid;//直播输入文件父
	public GameObject mBg;
	/// <summary>
	/// Null while the list is showing and set while watching or broadcasting. Update uses this null
	/// check to choose between list refresh and live behaviour.
	/// </summary>
	private ICaptureCtrl iCaptureCtrl;
	#region 开场动画
	private Transform gStartLive;
	private Transform gLive;
	private UISprite gWifi;
	private Transform gLisvego;
	private Transform gLivein;
	private Transform gBtnShareBox;
	private UISprite gBtnLvieMask;
	private UISprite gLiveinBox;
	private UILabel tLivein;
	private UILabel tUserNum;
	#endregion

	#region live 正在直播的灰框
	/// <summary>
	/// Last controller state seen by Update. Comparing against it lets the status label and
	/// ErrorHandle react once per state change, not on every frame.
	/// </summary>
	private LivePlayerStast mLivePlayerStast = LivePlayerStast.Stop;
	#endregion
	#region  直播的场景
	private LiveScrollViewControl mLiveView;
	public UILabel text;
	public UIInput oninput;
	#endregion
	private bool qingqiu;
	void Awake()
	{
        mLiveCaptureCtrl.SetObjectName("UILive");

		gStartLive = transform.Find("StartLive"); //开场动画
		mLiveView = gStartLive.transform.Find("UIList").GetComponent<LiveScrollViewControl>();//轮播的时候获取到此脚本
		gBtnLvieMask = gStartLive.Find("StartPanl/BtnLive/BtnLiveMask").GetComponent<UISprite>();//开场的动画的直播通道

		gLive = transform.Find("Live");//直播动画
		gWifi = gLive.Find("wifi").GetComponent<UISprite>();//直播动画中的Wifi spr修改wifi的傻姑娘图片
		gLisvego = gLive.transform.Find("Lisvego");//直播搜索动画
		gLivein = gLive.transform.Find("Livein");//直播界面
		gLiveinBox = gLive.Find("LiveBox").GetComponent<UISprite>();
        tLivein = gLiveinBox.transform.Find("TLivein").GetComponent<UILabel>();
		gBtnShareBox = gLivein.transform.Find("BtnShareBox");//观众看到的分享按钮

		tUserNum = gLivein.transform.Find("UserNum").GetComponent<UILabel>();
		

		mLiveView.SetRefresh(OnRefresh);
		// The object stays hidden until the scene-loading callback below shows it and calls
		// SetOpen.
		gameObject.SetActive(false);//场景加载完成后再显示

		SetProgress(100);
		SetLoadSceneOver(delegate()
		{
			gameObject.SetActive(true);
			SetOpen();
		});
        AndroidBack.Instance.AddBackEvt("UILiveAwake", OnBack, true);
		UmengStat.Instance.LiveStarBtnClick();
		UmengStat.Instance.StartLive();
	}
	/// <summary>
	/// 开启直播页面， 当直播结束的时候也是出发此方法。
	/// </summary>
	public void SetOpen()
	{
		// The featured-video reply (OnBannerInfo) fills list slot 0 and then requests the main
		// list. On error, OnError closes the loading dialog.
		LiveHttpComp.Instance.GetVodBanner(OnBannerInfo, OnError);  //当前联播
		dialogmanager.Instance.OpenLoading(8);
		// Stops the screen from dimming during playback or capture. Nothing in this class resets
		// it.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		gStartLive.gameObject.SetActive(true);//开场动画显示
		kplayerCtrl.gameObject.SetActive(false);//隐藏连接稍等动画
		gBtnShareBox.gameObject.SetActive(false);//隐藏观众的分享按钮
		gLisvego.gameObject.SetActive(false);//隐藏搜索搜索动画
		gLivein.gameObject.SetActive(false);//隐藏直播界面
		gLive.gameObject.SetActive(false);	//隐藏直播的动画
        // Clears the cooldown on the channel button so a new channel can be requested right after
        // a stream ends.
        gBtnLvieMask.fillAmount = 0;
	}
	/// <summary>
	/// 更新方法 主要检测网络
	/// </summary>
	void Update()
	{


		// Seconds since the last heartbeat. It is reset only when a heartbeat is sent, so it keeps
		// growing while not broadcasting.
		mTime += Time.deltaTime;
        if (gBtnLvieMask.fillAmount > 0)
        {
            // Drains the cooldown mask over 60 seconds. BtnReqLiveChannel sets it to 1 and ignores
            // taps until it reaches 0.
            gBtnLvieMask.fillAmount -= Time.deltaTime / 60;
        }else{
            gBtnLvieMask.fillAmount = 0;
        }

		if (iCaptureCtrl != null && "UILiveCaptureCtrl" == iCaptureCtrl.GetMyType())
		{
			// While broadcasting, the server gets a heartbeat at least 5 seconds apart, carrying
			// the title stored by BtnStartLive.
			if (LivePlayerStast.Player == iCaptureCtrl.GetLivePlayerStast() && mTime >= 5 && iLiveChannel != null)
			{
				//上午心跳
				Debug.LogError("send HeartBeat ");
				LiveHttpComp.Instance.SendLiveHeartBeat(iLiveChannel.VideoId, tile, delegate(bool b) { }, OnError);
				mTime = 0;
			}
            #region 开启直播
			//直播状态显示
			if (LivePlayerStast.Player == iCaptureCtrl.GetLivePlayerStast() && mLivePlayerStast != LivePlayerStast.Player)
			{
				gLiveinBox.gameObject.SetActive(true);
				gLiveinBox.color = new Color(229.0f / 255, 0, 79.0f / 255.0f);
				tLivein.text = "正在直播";
				mLivePlayerStast = LivePlayerStast.Player;
			}
			else if (LivePlayerStast.Record == iCaptureCtrl.GetLivePlayerStast() && mLivePlayerStast != LivePlayerStast.Record)
			{
				gLiveinBox.gameObject.SetActive(true);
				gLiveinBox.color = new Color(143.0f / 255, 195.0f / 255, 31.0f / 255);
				tLivein.text = "准备直播";
				mLivePlayerStast = LivePlayerStast.Record;
			}
			else if (LivePlayerStast.Loading == iCaptureCtrl.GetLivePlayerStast() && mLivePlayerStast != LivePlayerStast.Loading)
			{
				gLiveinBox.gameObject.SetActive(true);
				gLiveinBox.color = new Color(243.0f / 255, 152.0f / 255, 0);
				tLivein.text = "正在连接";
				mLivePlayerStast = LivePlayerStast.Loading;
			}
			#endregion
		}
		else
		{//观众没话直播的时候是状态设置方式
			// Viewers, and the list screen, have no status box.
			gLiveinBox.gameObject.SetActive(false);
			tLivein.text = string.Empty;
		}

		// On the list screen, the stream list is refetched every 60 seconds.
		if (iCaptureCtrl == null)//还没有进直播页面的时候
		{
			mBeatTime += Time.deltaTime;
			if (mBeatTime >= 60)
			{
				dialogmanager.Instance.OpenLoading(8);
				LiveHttpComp.Instance.GetLiveList(OnBannerInfos, OnError);

				mBeatTime = 0;
			}
		}
		else if (iCaptureCtrl != null && "UILiveCaptureCtrl" == iCaptureCtrl.GetMyType() && iCaptureCtrl.GetLivePlayerStast() == LivePlayerStast.Player && string.IsNullOrEmpty(iLiveChannel.VIPPasswd))
		{	//普通直播模式下
			mBeatTime += Time.deltaTime;
			if (mBeatTime >= 180) //是否到达三分钟
			{
				mBeatTime = 0;
				LiveHttpComp.Instance.QuitLive(iLiveChannel.VideoId, s => { }, null); //通知服务器这是速度播放的
				BtnBack(false);  //通知UI播放框关闭。 开场动画出来
				dialogmanager.Instance.OpenCommonBox("直播结束，继续抢枪抢", null, delegate() { dialogmanager.Instance.CloseDialog("UILiveCaptureCtrlTime", false); }, null, "确认", true, true, "UILiveCaptureCtrlTime");
			}
		}
		#region 网络工具 播放断开的标签
		// The Wi-Fi icon's fill shows the link type: 0 with no network, 1 on local area network,
		// 0.63 on carrier data.
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			gWifi.fillAmount = 0;
		}
		else if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
		{
			gWifi.fillAmount = 1;
		}
		else if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
		{
			gWifi.fillAmount = 0.63f;
		}
		#endregion

		#region iLiveController直播类播放各状态值明细

		// ErrorHandle runs only on the frame the controller first reports Error. After that
		// mLivePlayerStast is Error too, so the else branch keeps it in sync without showing the
		// dialog again.
		if (iCaptureCtrl != null && iCaptureCtrl.GetLivePlayerStast() == LivePlayerStast.Error && mLivePlayerStast != LivePlayerStast.Error)
		{
			mLivePlayerStast = LivePlayerStast.Error;
			iCaptureCtrl.ErrorHandle();
		}
		else if (iCaptureCtrl != null)
		{
			mLivePlayerStast = iCaptureCtrl.GetLivePlayerStast();
		}

		#endregion
	}

	/// <summary>
	/// Pull-to-refresh callback from the scroll view. It is ignored while a stream is open.
	/// </summary>
	void OnRefresh()
	{
		if (iCaptureCtrl == null)
		{
            dialogmanager.Instance.OpenLoading(8);
			LiveHttpComp.Instance.GetLiveList(OnBannerInfos, OnError);
		}
	}
	#region SceneMain
	public override void SetInfo(string name)
	{
		base.SetInfo(name);
	}

	public override void SetProgress(float index)
	{
		base.SetProgress(index);
	}

	public override void SetHint(string tishi)
	{
		base.SetHint(tishi);
	}

	public override void SetLoadSceneOver(Loading.OnLoadSceneOver over)
	{
		base.SetLoadSceneOver(over);
	}

	public override void SetDownSceneOver(Loading.OnLoadSceneOver over)
	{
		base.SetDownSceneOver(over);
    }
    #endregion
    #region 主要实现方法
    /// <summary>
    /// 确定需要重直播内容的服务器返回值
    /// </summary>
	private void OnBannerInfo(VideoInfo info)
	{
		// Slot 0 is kept for the featured video, which is flagged as a trailer. The list fetched
		// next fills the slots from 1 upward.
		CreatedVideoInfo(0, info, true);
		LiveHttpComp.Instance.GetLiveList(OnBannerInfos, OnError);
	}
    /// <summary>
    /// 加载直播的列表
    /// </summary>
	private void OnBannerInfos(List<VideoInfo> infos)
	{
		dialogmanager.Instance.CloseDialog();

        // At least 6 list slots are kept filled, with empty items as padding; slots past the reply
        // that were created earlier are removed.
        for(int i= 0; i<infos.Count; i++)
        {
            CreatedVideoInfo(i+1, infos[i]);
        }
        for (int i= infos.Count; i<6; i++)
        {
            CreatedVideoInfo(i+1, null);
        }
        RoMoveVideoInfo(Mathf.Max(infos.Count, 6) + 1);
        uiGrid.repositionNow = true;
	}
    /// <summary>
    /// Reuses the item at index if one exists. Otherwise it clones the mLiveListItem template under
    /// the grid and appends it, so new items line up with index only when slots are filled in
    /// order. A null info clears the item.
    /// </summary>
    private void CreatedVideoInfo(int index,VideoInfo info,bool isTrailer=false)
    {
        LiveListItem item;
		if (mLiveListItems.Count <= index)
        {
            GameObject obj = NGUITools.AddChild(uiGrid.gameObject, mLiveListItem.gameObject);
            item = obj.GetComponent<LiveListItem>();
            mLiveListItems.Add(item);
        }
        else
        {
            item = mLiveListItems[index];
        }
        if (info != null)
        {
            item.SetInif(info.VideoId, info.Thumbnail, info.Url, info.Title, info.UserId,isTrailer, OnGetSelectLvieUrl);
        }
        else
        {
            item.SetInif(null);
        }
    }
    /// <summary>
    /// Destroys and removes every item from index onward. Each RemoveAt shifts the next item into
    /// index, which is why the loop keeps using the same position.
    /// </summary>
    private void RoMoveVideoInfo(int index)
    {
        while (mLiveListItems.Count > index)
        {
            GameObject.Destroy(mLiveListItems[index].gameObject);
            mLiveListItems.RemoveAt(index);
        } 
    }
	/// <summary>
	/// 重新直播使用开始播放
	/// </summary>
	/// <param name="vid">通道邀请码</param>
	private void OnGetSelectLvieUrl(string vid,string url)
	{
		// Without a URL, the viewer is not started.
		if (string.IsNullOrEmpty(url))
		{
			Debug.LogError("Error: 错误 连接网址不正确");
			return;
		}else{
			kplayerCtrl.gameObject.SetActive(true);
		} 
		mBg.gameObject.SetActive(false);

        kplayerCtrl.gameObject.SetActive(true);
		SetLiveInfo(vid, url,false);
	}
	/// <summary>
	/// 过滤器 所以网络错误会调用这个方法
	/// </summary>
	public void OnError(string str)
	{
		dialogmanager.Instance.CloseDialog();
		dialogmanager.Instance.PopupFadeOutMessage(str, 0, 2.0f);
	}

	#region GetServer 
	/// <summary>
	/// 主机用户服务器邀请码
	/// </summary>
	public void OnLiveChannel(LiveChannel liveChannel)  //获取邀请码服务器网址返回
	{
		dialogmanager.Instance.CloseDialog();
		iLiveChannel = liveChannel;
		SetLiveInfo(iLiveChannel.VideoId,iLiveChannel.Url, true);
	}
	#endregion

	/// <summary>
	/// Entry point for both roles. The broadcaster only starts the camera preview here, and the
	/// push begins in BtnStartLive. A viewer starts playing at once. Both pass BtnBack as the
	/// controller's exit callback.
	/// </summary>
	public void SetLiveInfo(string vid, string url, bool isLiveUser)
	{
		BGMController.PauseBGM(UIManager.Instance.MusicPlayerCtrl);
        // Restarts the 180-second counter for the new session.
        mBeatTime = 0;
		gStartLive.gameObject.SetActive(false);//隐藏开场动画
		if (isLiveUser)//是主播
		{
			ShowLiveUser();//显示主播的
			iCaptureCtrl = new UILiveCaptureCtrl();
			iCaptureCtrl.SetInfo(mLiveCaptureCtrl, mTex, vid, url, BtnBack);
			// Only broadcasts without a VIP password get the three-minute notice, which matches
			// the limit enforced in Update.
			if (string.IsNullOrEmpty( iLiveChannel.VIPPasswd))//不是连麦
			{
				dialogmanager.Instance.OpenCommonBox("本次直播时长3分钟，请把握好时间", null, delegate() { }, null, null);
			} 
		}
		else
		{
			ShowPlayerUser();//显示观众的
			iCaptureCtrl = new UIPlayerCaptureCtrl();
			iCaptureCtrl.SetInfo(kplayerCtrl, null, vid, url, BtnBack);
			iCaptureCtrl.Play();
            gBtnShareBox.gameObject.SetActive(true);
		}
		AndroidBack.Instance.AddBackEvt("UIliveInfo", OnBack, true);//当完成直播时的标志注册。 即使返回
	}
	private void ShowLiveUser()
	{
        tUserNum.gameObject.transform.localPosition = new Vector3(376,596,0);
		// The broadcaster's viewer count is a random integer from 5000 to 99999, because
		// Random.Range with ints excludes the upper bound.
		tUserNum.text = Random.Range(5000, 100000).ToString();
		gLive.gameObject.SetActive(true);
		gLisvego.gameObject.SetActive(true);
		gLivein.gameObject.SetActive(false);
	}
	private void ShowPlayerUser()
	{
        tUserNum.gameObject.transform.localPosition = new Vector3(376, 496, 0);
		gLive.gameObject.SetActive(true);
		gLisvego.gameObject.SetActive(false);
		gLivein.gameObject.SetActive(true);
	}
	#region 搜索当前直播
	public void BtnReqLiveChannel()
	{
        // The mask is 1 after a request and drains in Update, which limits requests to one per 60
        // seconds.
        if (gBtnLvieMask.fillAmount > 0)
        {
            return;
        }
		dialogmanager.Instance.OpenLoading(8);
        gBtnLvieMask.fillAmount = 1;
		LiveHttpComp.Instance.ReqLiveChannel(null, OnLiveChannel, OnError);
	}
	#endregion
	#region//当直播邀请码不为0时， 搜索指定的直播
	/// <summary>
	/// 连麦按钮出发
	/// </summary>
	public void BtnReqLiveChannelPow()
	{
        dialogmanager.Instance.SetAndroidBack(null, null, null);
		dialogmanager.Instance.PopupInputBox("现场特别通道", "请输入直播通道码", "观众如想直播现场，请联系运营 \nQQ：100000000 非诚勿扰", "取消", "发送", delegate(){ dialogmanager.Instance.RemoveBackEvt(); }, delegate(string str){
			// Input that is empty, or still equal to the placeholder prompt, is rejected before
			// any request is sent.
			str = str.Trim();
			if (string.IsNullOrEmpty(str) || str == "请输入直播通道码")
			{
				dialogmanager.Instance.PopupFadeOutMessage("请输入直播通道邀请码", 0, 2.0f);
				return;
			}
            AndroidBack.Instance.RemoveBackEvt();
			dialogmanager.Instance.CloseDialog();
			dialogmanager.Instance.OpenLoading(8);
			LiveHttpComp.Instance.ReqLiveChannel(str, OnLiveChannel, OnError);
		}, true);
	}
	#endregion

	/// <summary>
	/// 点击设置按钮.
	/// </summary>
	public void BtnSet()
	{
	}

	#region UI操作
	public void BtnInputStart()
	{
		Debug.LogError("BtnInoutStart");
		StartCoroutine(OninputSelected());
	}

	/// <summary>
	/// Waits one frame before clearing and focusing the input, so the focus is applied after the
	/// current click has been handled.
	/// </summary>
	private IEnumerator OninputSelected()
	{
		yield return 0;
		oninput.value = string.Empty;
		oninput.isSelected = true;
	}

	public void BtnInputOver()
	{
		Debug.LogError("BtnInputOver");
		text.text = text.text.Trim();
		string tex = text.text;
		bool isHintString = false;
		string hintString = string.Empty;
		// A title may hold only letters, digits and whitespace. For example, "Hi!" fails at '!',
		// while "Hi 2" passes.
		foreach (char c in tex)
		{ 
			if(!char.IsLetter(c) && !char.IsNumber(c) && !char.IsWhiteSpace(c)){
				isHintString = true;
				hintString= "直播标题不可包含特殊字符";
				break;
			}
		}
		// Checked after the character loop, so for an empty title this message replaces the other
		// one.
		if (text.text.Length < 1)
		{
			isHintString = true;
			hintString= "直播标题不可为空，请重新输入";
		}
		if (isHintString)
		{
			BtnInputStart();
			dialogmanager.Instance.PopupFadeOutMessage(hintString, 1, 2.0f);
		}
		 
	}

	private float mTime;
    private float mBeatTime;

	#region //确认直播操作
	/// <summary>
	/// 开始直播
	/// </summary>
	public void BtnStartLive()//确认直播开启
	{
		
		text.text = text.text.Trim();
		if (iLiveChannel == null)
		{
			Debug.LogError("Error : not find iLiveChannel");
			return;
		}
		// The placeholder text (also restored by BackSetData) counts as no title and just reopens
		// the input.
		if (text.text == "我要直播点什么.....")
		{
			BtnInputStart();
			return;
		}
		if (text.text.Length < 1)
		{
			BtnInputStart();
			dialogmanager.Instance.PopupFadeOutMessage("直播标题不可为空，请重新输入", 1, 2.0f);
			return;
		}
		// Stored for the heartbeat in Update.
		tile = text.text;
		dialogmanager.Instance.OpenLoading(8);
		// The title is saved on the server first. Capture pushing starts only in the success
		// callback, and only for a broadcaster.
		LiveHttpComp.Instance.SetLiveTitle(iLiveChannel.VideoId, text.text, delegate(bool s)
		{
			dialogmanager.Instance.CloseDialog();
			if ("UILiveCaptureCtrl"== iCaptureCtrl.GetMyType())
			{
				iCaptureCtrl.Play();
				gLisvego.gameObject.SetActive(false);
				gLivein.gameObject.SetActive(true);
				gBtnShareBox.gameObject.SetActive(iCaptureCtrl.GetMyType() == "UIPlayerCaptureCtrl");
			}	
		}, OnError);
	}
	#endregion
	#region 分享	
	/// <summary>
	/// 分享按钮
	/// </summary>
	public void BtnShare()
	{
		GameData.Instance.SH = SharePlatform.live;
		dialogmanager.Instance.OpenDialog("Prefabs/Common/ShareLink");
	}
	#endregion
	#region 发送弹幕
	/// <summary>
	/// 发送弹幕
	/// </summary>
	public void BtnSend()
	{
	}
	#endregion
	#region 停止播放.主按钮
    public void BtnBack(bool titl = true)
    {
        // Goes through the back-event system, which calls OnBack with a key and this flag. False
        // means close without asking for confirmation.
        AndroidBack.Instance.OnBackEvt(titl);
	}
	/// <summary>
	/// Expects os[0] to be the registered key string and os[1] the bool flag. Every key reaches
	/// Back.
	/// </summary>
	private void OnBack(object[] os)
	{
		string key = os[0] as string;
		bool titl = (bool)os[1];
		switch (key)
		{
			default:
				Back(titl);
				break;
		}
	}
	/// <summary>
	/// 停止按钮
	/// </summary>
	private void Back(bool titl)
	{
		mBg.gameObject.SetActive(true);
		if (iCaptureCtrl != null)
		{
            // A healthy broadcast closed with the flag set asks for confirmation first. Only the
            // confirm button quits the live session on the server and resets the screen.
            if ("UILiveCaptureCtrl" == iCaptureCtrl.GetMyType() && LivePlayerStast.Error != iCaptureCtrl.GetLivePlayerStast() && titl)
            {
                dialogmanager.Instance.SetAndroidBack("UIliveInfo", null, OnBack, true);
                dialogmanager.Instance.OpenCommonBox("是否退出直播", delegate() {
                    dialogmanager.Instance.RemoveBackEvt("UIliveInfo", null);
                }, delegate() {
                    AndroidBack.Instance.RemoveBackEvt();
                    LiveHttpComp.Instance.QuitLive(iLiveChannel.VideoId, s => { }, null);
                    BackSetData();

                });
                return;
            }
            // A close without the flag (timeout or error paths) tells the server to quit right
            // away.
            if (!titl)
            {
                LiveHttpComp.Instance.QuitLive(iLiveChannel.VideoId, s => { }, null);
            }
			BackSetData();
		}
		else
		{
			//直接跳出播放界面
			Application.LoadLevelAsync("MainPage");//加载主界面
            UmengStat.Instance.FinishLive ();
		}
	}
    /// <summary>
    /// SetOpen runs first to restore the opening view. The controller is then stopped, closed and
    /// dropped, which sends Update back to list mode. The title is reset to the placeholder that
    /// BtnStartLive checks for.
    /// </summary>
    private void BackSetData()
    {
        BGMController.ResumeBGM(UIManager.Instance.MusicPlayerCtrl);
        SetOpen();
        iCaptureCtrl.Stop();
		iCaptureCtrl.Cloce();
        iCaptureCtrl = null;
        mBeatTime = 0;
		text.transform.parent.gameObject.GetComponent<UIInput>().value = string.Empty;
		text.text = "我要直播点什么.....";
    }

	#endregion

	/// <summary>
	/// 点击设置中的翻转摄像头
	/// </summary>
	public void BtnChangeCamera()
	{
		if (iCaptureCtrl != null)
		{
			iCaptureCtrl.ChangeCamera();
		}
	}
	public void BtnInputText(){}
	public void BtnSetTile(){}
	public void BtnGag(){}
	#endregion
    
	#endregion
}
