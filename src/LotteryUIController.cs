/*
 * Drives the lottery dialog: it opens through the dialog manager with an Android back handler,
 * shows the registration, role and invitation-code dialogs, and passes join, board and info
 * actions to LotteryController. Three public prize lists are used twice: FreshAnnouncement builds
 * a masked scrolling announcement from them, and ShowLotteryResult reveals one grade per call.
 * lotteryResultGrade and EnablNextResult hold the reveal state. Each call starts a coroutine for
 * the current grade and advances the grade, and EnablNextResult blocks further calls until the
 * result panel's scale tween ends. A call after the third grade opens the lottery-over message.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;

public class LotteryUIController : MonoBehaviour
{
    /// <summary>
    /// A null list is skipped by FreshAnnouncement; ShowLotteryResult passes each list to
    /// FreshLotteryResult in grade order.
    /// </summary>
    public List<LotteryUser> FirstPriseUsers;
    public List<LotteryUser> SecondPriseUsers;
    public List<LotteryUser> ThirdPriseUsers;
    public UISprite mpSquenceSprite;
    public GameObject Mp;     //碰碰乐层
    private bool PlayMpAnimFlag = false;
    public UILabel MpCount;
    public GameObject LotteryBox_brimenix;   //开哪个盒子
    public GameObject LotteryBox;       //未开的盒子
    public LotteryJoinedUIComponent JointedUI;     //参与者详细信息  输入注册的信息
    public GameObject RoleUI;
    public ScrollingDisplayComponent AnnounceComponent;   //滚动信息
    public GameObject CodeObj;
    public GameObject NOcard; 
    private string mpSquenceSpriteNamePre = "mp_";
    /// <summary>
    /// Frames are named mp_01 to mp_11 by PlayMpSequenceAnimation.
    /// </summary>
    private int mpSquenceSpriteCount = 11;
    public float mpSquenceDuration = 10.0f;
    /// <summary>
    /// Seconds per frame, recomputed in Start from mpSquenceDuration.
    /// </summary>
    private float mpSquenceSpeed = 1.0f;
    //动画参数
    public Vector3 targetLocPos = Vector3.zero;
    private Vector3 initLocPos = Vector3.zero;
    public LotteryResultUIComponent ResultUIComponent;     //中国菜卡片的结果显示

    /// <summary>
    /// Grade to reveal next, 1 to 3; 4 means all three have been shown and only the lottery-over
    /// message remains.
    /// </summary>
    private int lotteryResultGrade = 1;
    private bool playMpSqFlag;
    public AnnounceShowOpportunity AnnounceSO;

    /// <summary>
    /// Set in Awake, so the last instance to wake is the one other code reaches.
    /// </summary>
    public static LotteryUIController Instance = null;

    /// <summary>
    /// False while a result reveal is running; ShowLotteryResult and OpenLotteryOverMsg do nothing
    /// until ShowResult sets it back.
    /// </summary>
    internal bool EnablNextResult = true;
    public int uiCount=1;

    void Awake()
    {
        LotteryUIController.Instance = this;
    }
    // Use this for initialization
    void Start()
    {
       // With the defaults, 10 / 11 gives about 0.91 s per frame, so all eleven frames fill the
       // ten-second duration.
       mpSquenceSpeed = mpSquenceDuration / mpSquenceSpriteCount;
       this.initLocPos = new Vector3(mpSquenceSprite.transform.localPosition.x, mpSquenceSprite.transform.localPosition.y, mpSquenceSprite.transform.localPosition.z);
       lotteryResultGrade = 1;
    }

    //开始抽奖
    public void Lottery()
    {
        // Does nothing while dialogs are queued or a UI is flagged as shown.
        if (dialogmanager.Instance.QueueCount() > 0) return;
        if (GlobalConst.UIIsShow) return;
        // Registers OnAndroidBack under the lottery UI id so the back key runs BackCloseLotteryUI.
        Manager<AndroidBack>.Instance.AddBackEvt(GlobalConst.LotteryUIId, OnAndroidBack);
        HutManager.Instance.OpenRoomUI(false);
        dialogmanager.Instance.OpenDialog(gameObject);
        LotteryController.Instance.Lottery_v();
    }

    //显示角色选择UI
    public void ShowRoleUI()
    {
        dialogmanager.Instance.OpenDialog(this.RoleUI);
    }

    //显示信息注册界面
    public void ShowJoinedUI_v()
    {
        dialogmanager.Instance.OpenDialog(JointedUI.gameObject);
    }

    public void ShowJoinedUI(string name,string mobile)
    {
        Debug.Log("//我要测试 --- "+name+"---"+mobile);
        JointedUI.SetDefaultUserInfo(name, mobile);
        
        // Opening waits half a second in WaitShowJoinedUI, and uiCount becomes 2 only once the
        // dialog has opened.
        StartCoroutine(WaitShowJoinedUI());
    }

    IEnumerator WaitShowJoinedUI()
    {
        yield return new WaitForSeconds(0.5F);
        dialogmanager.Instance.OpenDialog(JointedUI.gameObject);
         uiCount = 2;
    }

    //参与抽奖
    public void Joined(string name, string mobile)
    {
        LotteryController.Instance.JoinedLottery(name, mobile);
    }

    //登陆之后砸开碰碰乐层
    public void ShowBoardMenu()
    {
         Debug.Log("ShowBoardMenu");
         ShowHezi(); 
         Mp.SetActive(true);
    }

    //显示盒子
    public void ShowHezi()
    {
        LotteryBox.SetActive(true);
        MpCount.gameObject.transform.parent.gameObject.SetActive(true);
    }

    public void PlayPushedBoradAnimat()
    {
        // GetComponents reads only the label's own object, so tweens on its children are not
        // started.
        TweenScale[] animations = MpCount.GetComponents<TweenScale>();
        foreach (TweenScale t in animations)
        {
            t.enabled = true;
        }
    }

    //关掉砸碰乐层
    public void ClosePushBoardBtn()
    {
        Mp.SetActive(false);
    }

    //砸碰乐按钮事件
    public void PushBoad()
    {
        LotteryController.Instance.PushBoard_v();
    }

    private void PlayLotteryResultAnim()
    {
        // Collects tweens on the opened box and its active children; GetComponentsInChildren skips
        // inactive objects by default, so the box must be active first.
        TweenPosition[] animationsPos = LotteryBox_brimenix.GetComponentsInChildren<TweenPosition>();
        TweenAlpha[] animationsAlpha = LotteryBox_brimenix.GetComponentsInChildren<TweenAlpha>();
        TweenScale[] animationsScale = LotteryBox_brimenix.GetComponentsInChildren<TweenScale>();

        foreach (TweenPosition tp in animationsPos)
        {
            // Each tween is set to 3 s and rewound so that a repeat play starts from the
            // beginning.
            tp.duration = 3.0f;
            tp.ResetToBeginning();
            tp.enabled = true;
        }

        foreach (TweenAlpha ta in animationsAlpha)
        {
            ta.duration = 3.0f;
            ta.ResetToBeginning();
            ta.enabled = true;
        }

        foreach (TweenScale ts in animationsScale)
        {
            ts.duration = 3.0f;
            ts.ResetToBeginning();
            ts.enabled = true;
        }

    }


    #region 获得抽奖结果
    //更新公告
    public void FreshAnnouncement()
    {
        string s = "";
        if (FirstPriseUsers != null)
        {
            s += "[b]一等奖：[/b]";
            foreach (LotteryUser lu in FirstPriseUsers)
            {
                s += lu.Name;
                s += "  ";
                // Keeps characters 0 to 2 and 7 to 10, so 13812345678 becomes 138****5678;
                // Substring(7, 4) needs a number at least 11 characters long.
                s += lu.Mobile.Substring(0, 3) + "****" + lu.Mobile.Substring(7, 4);
                s += "  ";
            }
        }
        if (SecondPriseUsers != null)
        {
            s += "      [b]二等奖：[/b]";
            foreach (LotteryUser lu in SecondPriseUsers)
            {
                s += lu.Name;
                s += "  ";
                s += lu.Mobile.Substring(0, 3) + "****" + lu.Mobile.Substring(7, 4);
                s += "  ";
            }
        }
        if (ThirdPriseUsers != null)
        {
            s += "      [b]三等奖：[/b]";
            foreach (LotteryUser lu in ThirdPriseUsers)
            {
                s += lu.Name;
                s += "  ";
                s += lu.Mobile.Substring(0, 3) + "****" + lu.Mobile.Substring(7, 4);
                s += "  ";
            }
        }
        // The heading text makes s non-empty whenever any list exists, so the label keeps its old
        // text only when all three lists are null.
        if (!string.IsNullOrEmpty(s))
        {
            AnnounceComponent.Init(s);
        }

    }

    //开奖流程
    public void ShowLotteryResult()
    {
        Debug.Log("ShowLotteryResult到底是多少啊==="+EnablNextResult);
        if (!EnablNextResult)
        {
            return;
        }
        
        switch(lotteryResultGrade)
        {
            case 1:StartCoroutine(FreshLotteryResult("一等奖",FirstPriseUsers));
                  // StartCoroutine runs FreshLotteryResult up to its first yield before this
                  // increment, so its grade-1 check sees the grade being shown; code after a yield
                  // sees the advanced value.
                  lotteryResultGrade++;
                  break;
            case 2:StartCoroutine(FreshLotteryResult("二等奖",SecondPriseUsers));
                   lotteryResultGrade++;
                   break;
            case 3:StartCoroutine(FreshLotteryResult("三等奖",ThirdPriseUsers));
                   lotteryResultGrade++;
                   break;
            // Reached once lotteryResultGrade is 4.
            default: OpenLotteryOverMsg();break;
        }
    }

    //打开抽奖结束提示
    public void OpenLotteryOverMsg()
    {
        if (!EnablNextResult)
        {
            return;
        }
        // Opens the message only after all three grades have been revealed.
        if (lotteryResultGrade != 4)
        {
            return;
        }
        dialogmanager.Instance.OpenCommonBox(GlobalConst.LotteryOverMsg, null, null, null, "关闭", true, true, null);
    }

    //显示抽奖结果
    IEnumerator FreshLotteryResult(string resultTitle,List<LotteryUser> result)
    {
        Debug.Log("FreshLotteryResult到底是多少啊==="+result.Count);
        EnablNextResult = false;
        // On the first reveal only, the closed box is swapped for the opened one, the sound plays
        // and the opening tweens start.
        if (lotteryResultGrade == 1)
        {
            LotteryBox.gameObject.SetActive(false);
            LotteryBox_brimenix.gameObject.SetActive(true);
            GetComponent<AudioSource>().Play();
            // Must follow the activation just above, because the tween lookup skips inactive
            // objects.
            PlayLotteryResultAnim();
        }
        ResultUIComponent.ResultTitle.text = resultTitle;
        // The list is filled before ShowResult runs its wait and reveal.
        yield return StartCoroutine(ResultUIComponent.SetResult(result));
        yield return StartCoroutine(ShowResult());
    }

    IEnumerator ShowResult()
    {
        Debug.Log("不不不不不不不==="+lotteryResultGrade);
        // The counter may already be advanced by ShowLotteryResult when this runs, because it is
        // read after the yields in FreshLotteryResult.
        if (lotteryResultGrade == 1)
        {
            yield return new WaitForSeconds(3.0f);
        }
        else
        {
            yield return new WaitForSeconds(1.0f);
        }

        Debug.Log("显示结果UI");
        TweenScale ts = ResultUIComponent.GetComponent<TweenScale>();
        ts.enabled = true;
        ts.Play();
        UIPanel gridPanel = ResultUIComponent.ResultRoot.transform.parent.GetComponent<UIPanel>();
        // Adds a collider sized to the panel's widgets, then uses its center and size to set a
        // soft clip region that fits the content.
        NGUITools.AddWidgetCollider(gridPanel.gameObject);
        BoxCollider bc = gridPanel.GetComponent<BoxCollider>();
        gridPanel.clipping = UIDrawCall.Clipping.SoftClip;
        gridPanel.SetRect(bc.center.x, bc.center.y, bc.size.x, bc.size.y);
        // Waits out the scale tween so that the next grade cannot start while this one is still
        // appearing.
        yield return new WaitForSeconds(ts.duration);
        EnablNextResult = true;
    }

    //播放漫染动画
    public IEnumerator PlayMpSequenceAnimation()
    {
        // Stops a second run from overlapping one already playing.
        if (playMpSqFlag)
        {
            yield break;
        }
        mpSquenceSprite.gameObject.SetActive(true);    //那个漫染动画
        mpSquenceSprite.GetComponent<AudioSource>().Play();
        playMpSqFlag = true;
        for (int i = 1; i < mpSquenceSpriteCount + 1; i++)
        {
            // PadLeft builds two-digit names, so i = 3 gives mp_03.
            mpSquenceSprite.spriteName = mpSquenceSpriteNamePre + i.ToString().PadLeft(2, '0');//追加字符串	
            yield return new WaitForSeconds(mpSquenceSpeed);
        }
        mpSquenceSprite.gameObject.SetActive(false);
        playMpSqFlag = false;
        mpSquenceSprite.gameObject.SetActive(false);
    }
     

    #endregion


    //关闭抽奖UI
    public void CloseLotteryUI()
    {
        Manager<AndroidBack>.Instance.OnBackEvt();
        // The LotteryOuts marker is written only when CHMusic is empty.
        if (string.IsNullOrEmpty(Manager<CacheManager>.Instance.CHMusic))
        {
            Manager<CacheManager>.Instance.LotteryOuts = "LotteryOut";  
        }
    }

    //安卓返回键事件
    void OnAndroidBack(object[] args)
    {
        BackCloseLotteryUI();
    }

    void BackCloseLotteryUI()
    { 
        dialogmanager.Instance.CloseDialog(true);
        // Destroy takes effect at the end of the frame, so childCount stays the same during the
        // loop and every index stays valid.
        for (int i = 0; i < (GameObject.FindGameObjectWithTag("dialogmanager").transform.childCount); i++)
        {
            Destroy(GameObject.FindGameObjectWithTag("dialogmanager").transform.GetChild(i).gameObject);
        }
        // Clearing the queue lets the QueueCount guard in Lottery pass on the next open.
        dialogmanager.Instance.dialogQueue.Clear();
        HutManager.Instance.OpenRoomUI(true);
        GlobalConst.RoleBeforeJoinedFlag = true;
       
    }

    IEnumerator ShowRoomUI()
    {
        yield return new WaitForSeconds(1);
        HutManager.Instance.OpenRoomUI(true);
    }


    //分享活动
    public void ShareLottery()
    {
        Manager<GameData>.Instance.SH = SharePlatform.Lottery;
        dialogmanager.Instance.OpenDialog("Prefabs/Common/ShareLink");
    }
    

    //查看碰
    public void CheckMp()
    {
        LotteryController.Instance.CheckMpInfo();
    }
    
    //有关邀请码的代码 返回的
    public void Getcode()
    {
        GameObject codeDialog = dialogmanager.Instance.OpenDialog(this.CodeObj);
        LotteryUIInvitationcode invitationCode = codeDialog.GetComponent<LotteryUIInvitationcode>();
        // true puts the dialog in input mode, where the user types a code.
        invitationCode.InitInfo(true);
    }

    //填写了返回的
    public void Setcode()
    {
        GameObject codeDialog = dialogmanager.Instance.OpenDialog(this.CodeObj);
        LotteryUIInvitationcode invitationCode = codeDialog.GetComponent<LotteryUIInvitationcode>();
        // false shows the user's own invite code instead.
        invitationCode.InitInfo(false);
    }

    public void OpenRoleUI()
    {
        // Records that the role UI was opened from this path before showing it.
        AnnounceSO = AnnounceShowOpportunity.Other;
        ShowRoleUI();
    }
}
