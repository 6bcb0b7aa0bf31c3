/*
 * Drives the hut scene's UI through a static Instance set in Awake. Awake also chains OpenHutUI
 * and ShowRangUI onto Hutdelegate, so one invocation opens the room and then shows the range
 * prompt. Start fetches the hut info asynchronously, stores it and marks the user online. Leaving
 * through ToMainPage marks them offline only if that fetch had succeeded. Update keeps the message
 * button in step with the dialog queue once OpenHutUI has set aniend. The open dialogs register
 * Android back handlers by string key, and ToMainPage clears all of them.
 */
using UnityEngine;
using System.Collections;

public class HutManager : MonoBehaviour {

    /// <summary>
    /// 所有关于墙的委托
    /// </summary>
    public delegate void HutDelegate();

    /// <summary>
    /// 墙系统的数据
    /// </summary>
    private HutInfo hutinfo;

    /// <summary>
    /// 墙系统的单例
    /// </summary>
    public static HutManager Instance;

    /// <summary>
    /// 房间的父节点
    /// </summary>
    public GameObject OutHut;

    /// <summary>
    /// 消息按钮
    /// </summary>
    public GameObject ShowMesBtn;

    /// <summary>
    /// 消息对话框
    /// </summary>
    public GameObject mesobj;

    public GameObject signobj;

    public int SignDay;

    /// <summary>
    /// 进出进出等墙提示
    /// </summary>
    public GameObject ExcGoodsRange;

    /// <summary>
    /// 墙的委托
    /// </summary>
    public HutDelegate Hutdelegate;

    /// <summary>
    /// 其他物体
    /// </summary>
    public GameObject otherobjs;

    /// <summary>
    /// 消息按钮图
    /// </summary>
    public GameObject[] mestexs;

    /// <summary>
    /// 控制并发
    /// </summary>
    private bool aniend = false;

    /// <summary>
    /// 消息是否呼出
    /// </summary>
    public bool isclick = true;

    /// <summary>
    /// 窗帘
    /// </summary>
    public GameObject ShadePage;

    public GameObject Package;

    /// <summary>
    /// Returns the same field Start fills, so it is null until GetHutInfo succeeds.
    /// </summary>
    public HutInfo hutInfo
    {
        get
        {
            return hutinfo;
        }
        set
        {
            hutinfo = value;
        }
    }

    // Use this for initialization
    void Awake()
    {
        Instance = this;
        Hutdelegate += OpenHutUI;
        Hutdelegate += ShowRangUI;
        Manager<UmengStat>.Instance.StartHut();
    }

    void Start()
    {
        // The success callback may run later than other calls into this class. Until it runs,
        // hutinfo stays null and no online call has been made.
        Manager<HutHttpComp>.Instance.GetHutInfo((sa) =>
        {
            hutinfo = sa;
            Manager<HutHttpComp>.Instance.UserOnline(hutinfo.HouseId, true, null, null);
        }, (fa) => { 
            dialogmanager.Instance.PopupFadeOutMessage(fa, 0, 2); 
        });
    }

    // Update is called once per frame
    void Update()
    {
        // Nothing happens here before aniend is true. With dialogs queued and the message panel
        // closed (isclick true), the button is hidden. With an empty queue it is shown. With
        // dialogs queued and the panel open, the button keeps its current state.
        if (dialogmanager.Instance.QueueCount() > 0 && aniend && isclick)
        {
            ShowMesBtn.SetActive(false);

        }
        else if (dialogmanager.Instance.QueueCount() <= 0 && aniend)
        {
            ShowMesBtn.SetActive(true);
        }
    }

    /// <summary>
    /// 呼出提示框
    /// </summary>
    public void MessageShow()
    {
        // A true value means the panel is closed, so the first call opens it.
        if (isclick)//消息是否呼出
        {
            mestexs[0].SetActive(false);
            mestexs[1].SetActive(true);
            otherobjs.SetActive(false);
            ExcGoodsRange.SetActive(false);
            // A back press under "mes" calls MessageHide, which runs this method again and closes
            // the panel. The else branch removes the key so no stale handler remains.
            Manager<AndroidBack>.Instance.AddBackEvt("mes", MessageHide);
            dialogmanager.Instance.OpenDialog(mesobj);

        }
        else
        {
            mestexs[0].SetActive(true);
            mestexs[1].SetActive(false);
            otherobjs.SetActive(true);
            ExcGoodsRange.SetActive(true);
            Manager<AndroidBack>.Instance.RemoveBackEvt("mes");
            dialogmanager.Instance.CloseDialog();
        }
        // The flag flips only after the branch has run, so the next call takes the opposite
        // branch.
        isclick = !isclick;
    }

    /// <summary>
    /// Matches the back-handler signature and ignores its arguments.
    /// </summary>
    private void MessageHide(object[] objs)
    {
        MessageShow();
    }

    /// <summary>
    /// 呼出签到
    /// </summary>
    public void ShowSign()
    {
        Manager<AndroidBack>.Instance.AddBackEvt("sign", OnALLBack);
        dialogmanager.Instance.OpenDialog(signobj);
    }

    /// <summary>
    /// Serves as the back handler for the sign, RoomSayHello and package dialogs. Each one closes
    /// the current dialog with the true flag.
    /// </summary>
    private void OnALLBack(object[] obj)
    {
        dialogmanager.Instance.CloseDialog(true);
    }

    /// <summary>
    /// 显示墙的界面
    /// </summary>
    public void OpenHutUI()
    {
        OutHut.SetActive(true);
        ShowMesBtn.SetActive(true);
        // Turns on the button logic in Update.
        aniend = true;
        Manager<AndroidBack>.Instance.AddBackEvt("RoomSayHello", OnALLBack);
        dialogmanager.Instance.OpenDialog("room/RoomSayHello");
    }

    /// <summary>
    /// 打开墙界面后的提示按钮
    /// </summary>
    /// <param name="open"></param>
    public void OpenRoomUI(bool open)
    {
        // Once aniend is true, Update may override this on the next frame, depending on the dialog
        // queue.
        if (open)
        {
            ShowMesBtn.SetActive(true);
        }
        else
        {
            ShowMesBtn.SetActive(false);
        }
    }

    /// <summary>
    /// 分享
    /// </summary>
    public void ShareLink()
    {
        Manager<GameData>.Instance.SH = SharePlatform.hut;
        dialogmanager.Instance.OpenDialog("Prefabs/Common/ShareLink");
    }

    /// <summary>
    /// 仓库点击后的反应
    /// </summary>
    public void BackToMainPage()
    {
        StartCoroutine(ToMainPage());
    }

    public void OnAndroidBack(object[] args)
    {
        AndroidBackRoom();
    }

    void AndroidBackRoom()
    {
        StartCoroutine(ToMainPage());
    }

    IEnumerator ToMainPage()
    {
        // The shade covers the screen for 0.5 s before the level load starts.
        dialogmanager.Instance.OpenDialog(ShadePage, true);
        yield return new WaitForSeconds(0.5f);
        Application.LoadLevelAsync("MainPage");
        // Every back handler registered in this scene is dropped once the scene change begins.
        Manager<AndroidBack>.Instance.RemoveBackEvtAll();
        Screen.orientation = ScreenOrientation.Portrait;
        Manager<UmengStat>.Instance.FinishHut();
        // Without hut info the room was never marked online, so there is nothing to undo.
        if (hutinfo != null)
        {
            Manager<HutHttpComp>.Instance.UserOnline(hutinfo.HouseId,false,null,null);
        }
    }

    public void CameraAutoPlayStop()
    {
        CameraAutoPlay.Instance.StopAutoPlay();
    }

    public void ShowRangUI()
    {
        ExcGoodsRange.SetActive(true);
    }

    public void ShowPackage()
    {
        Manager<AndroidBack>.Instance.AddBackEvt("ShowPackage", OnALLBack);
        dialogmanager.Instance.OpenDialog(Package);
    }
}
