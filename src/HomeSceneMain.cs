/*
 * Loads the room asset bundle, instantiates it and waits for the room's DetectObjComponent to call
 * back before enabling the room camera, requesting hut info and handing the loading screen a
 * completion callback that starts the camera auto-play. Progress and hint text go through the
 * SceneMain setters into the shared Loading manager. While the download request exists, Update
 * scales its 0–1 progress by a weight, after which LoadInfo reports fixed values of 70 and then
 * 100.
 */
using UnityEngine;
using System.Collections;

public class HomeSceneMain : SceneMain
{
    private WWW abWWW;
    public bool RemoteAB;

    /// <summary>
    /// 设置进度条的权重
    /// </summary>
    private int progressBase = 50;

    void Start()
    {
        SetInfo("mingxing");
        StartCoroutine(LoadInfo());
        Manager<AndroidBack>.Instance.AddBackEvt(GlobalConst.RoomBackId, HutManager.Instance.OnAndroidBack);
    }

    private void Update()
    {
        // abWWW is non-null only between LoadInfo creating the request and disposing it, so this
        // reports progress only during the download.
        if (abWWW != null)
        {
            if (progressBase == 100)
            {
                progressBase = CaculateProgress(abWWW.size);
            }
            SetProgress(abWWW.progress * progressBase);
        }
    }

    public override void SetInfo(string name = null)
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

    #region 加载资源
    /// <summary>
    /// 下载房间场景到本地
    /// </summary>
    IEnumerator LoadInfo()
    {
        // The URL depends on RemoteAB and the running platform; see GetRoomABURLByName.
        string abUrl = GetRoomABURLByName("RoomEXO");

        abWWW = new WWW(abUrl);
        SetInfo(GlobalConst.ResourceDownloadHint);
        yield return abWWW;

        AssetBundle sceneAb = null;
        if (abWWW.isDone)
        {
            // On error only a message is shown: no room is created and OnEstablished is not
            // reached from here.
            if (!string.IsNullOrEmpty(abWWW.error))
            {
                dialogmanager.Instance.PopupFadeOutMessage(abWWW.error, 0, 2.0f);
            }
            else
            {
                sceneAb = abWWW.assetBundle;
                int abSize = abWWW.size;
                // The request is released once its bundle and size are read.
                abWWW.Dispose();
                abWWW = null;
                // After the download the bar target jumps to a fixed 70, whatever weight Update
                // used.
                SetProgress(70);
                GameObject room = Instantiate(sceneAb.mainAsset) as GameObject;
                var detectComponent = room.GetComponent<DetectObjComponent>();
                Debug.Log("room Instantiate");
                SetInfo(GlobalConst.EstablishSceneHint);
                // appointInterworking finds the camera by an absolute path that starts at "Room",
                // so this name must stay in step with that path.
                room.name = "Room";
                // A DetectObjComponent is added when the prefab has none, so SetEstablished always
                // has an instance to call.
                if (null == detectComponent)
                {
                    detectComponent = room.AddComponent<DetectObjComponent>();
                }
                // Hands over OnEstablished, whose int parameter matches the abSize passed
                // alongside it.
                detectComponent.SetEstablished(OnEstablished, abSize);
                // Unload(false) frees the bundle while keeping the already instantiated room.
                sceneAb.Unload(false);
            }
        }
        yield return 0;
    }
    #endregion

    private WWW GetProgress(WWW wwwres)
    {
        SetProgress(wwwres.progress);
        return wwwres;
    }

    /// <summary>
    /// 房间初始化完毕
    /// </summary>
    void OnEstablished(int size)
    {
        StartCoroutine(appointInterworking());
    }

    /// <summary>
    /// 约定 与场景内部交互
    /// </summary>
    IEnumerator appointInterworking()
    {
        // Waits half a second before looking up the camera inside the new room.
        yield return new WaitForSeconds(0.5f);
        GameObject camObj = GameObject.Find("/Room/InOutObj/FingerAndCamera/Main Camera");
        camObj.SetActive(true);
        Debug.Log("start GetHutInfo");
        Manager<HutHttpComp>.Instance.GetHutInfo(hutInfo =>
        {
            GlobalConst.HouseID = hutInfo.HouseId;
            GlobalConst.HouseName = hutInfo.HouseName;
            GlobalConst.ArtistId = hutInfo.ArtistId;
        }, error =>
        {
            dialogmanager.Instance.PopupFadeOutMessage(error, 0, 2.0f);
        });

        // Set right after the hut info request is issued, not after its response, so the bar
        // reaching 100 does not wait for the server.
        SetProgress(100);

        // UIStartLoading stores this callback and runs it after its fade-out, when the bar has
        // reached 100.
        SetLoadSceneOver(delegate()
        {
            StartCoroutine(CameraAutoPlay.Instance.AutoPlay());
        });
    }

    #region 加载URL
    /// <summary>
    /// 获取远程下载URL地址
    /// </summary>
    string GetRoomABURLByName(string abName)
    {
        string url = string.Empty;
        // RemoteAB picks the asset server; otherwise the bundle is read from the app's packaged
        // files, whose location differs by platform.
        if (RemoteAB)
        {
            url = GlobalConst.ABServerUrl + "/" + abName;
        }
        else
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                url = "jar:file://" + Application.dataPath + "!/assets" + "/" + abName;
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                url = "file://" + Application.dataPath + "/Raw" + "/" + abName;
            }
            else
            {
                url = "file://" + Application.dataPath + "/StreamingAssets" + "/" + abName;
            }
        }
        // Only iOS gets the iOS suffix; Android, desktop and editor all use the Android suffix.
        if (Application.platform == RuntimePlatform.Android)
        {
            url += GlobalConst.ABSuffixAndr;
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            url += GlobalConst.ABSuffixIOS;
        }
        else
        {
            url += GlobalConst.ABSuffixAndr;
        }
        Debug.Log(url);
        return url;
    }
    #endregion

    /// <summary>
    /// 计算其进度条的权重 WWWSize越大 进度比例越小
    /// </summary>
    private int CaculateProgress(int wwwSize)
    {
        // Integer division truncates to whole megabytes: 5,242,880 bytes gives 5 and a weight of
        // 95, and anything under 1 MB gives 100.
        float size = (wwwSize / 1024) / 1024;
        Debug.Log(size);
        return Mathf.FloorToInt(100 - size);
    }

}
