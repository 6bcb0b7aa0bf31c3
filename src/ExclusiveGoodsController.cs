/*
 * Loads the exclusive items from a JSON TextAsset and attaches an ExclusiveGoodsComponent to each
 * matching scene object. It then waits for a house ID and fetches unlock states and like counts
 * over HTTP. Unlock states choose each object's highlight colour. Like counts go into the models'
 * Count, and lists sorted by Count fill the goods panel's ranking. The static Instance lets
 * components and the ranking panel reach it, and curEGM and curEGC hold the last clicked item for
 * LikeGoods and ShowGoodsUI.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System.Linq;

public class ExclusiveGoodsController : MonoBehaviour {
    /// <summary>
    /// Set in Awake, so the last instance to wake is the one others reach.
    /// </summary>
    public static ExclusiveGoodsController Instance = null;

    /// <summary>
    /// Each object's name is appended and the result goes to GameObject.Find, so these paths must
    /// end with a slash.
    /// </summary>
    public string ExclusiveGoodsDefaultPath = "/Room/InOutObj/ExclusiveGoods/Room8_XingLiXiang_A/";
    public string TargetTakedGoodsDefaultPath = "/Room/InOutObj/ExclusiveGoods/Room8_XingLi_B/";
    public Color HighlightColor = Color.white;
    /// <summary>
    /// SetUnlockFlag uses this colour for unlocked items and HighlightColor for locked ones.
    /// </summary>
    public Color TakedHighlightColor = Color.white;
    public List<ExclusiveGoodsComponent> EGoodsList;
    /// <summary>
    /// Filled by ParseJsonConfig and cleared in OnDestroy. SetShowCount and every ranking sort read
    /// it.
    /// </summary>
    public List<ExclusiveGoodsModel> EGoodsModeList = null;



    public GoodsPanel GoodsUI;
    private GoodsPanel CurGoodsPanel;
    public TakedPanel TakedGoodsUI;

    public ExclusiveGoodsModel curEGM;
    public ExclusiveGoodsComponent curEGC;


    public TextAsset Json;

    /// <summary>
    /// The first answer of GetRangeInfo_v that has a list sets this. Start waits on it, and the
    /// callback uses it to tell that answer from later refreshes.
    /// </summary>
    bool GetRangInfoOver = false;

    void Awake()
    {
        Instance = this;

    }

    IEnumerator Start_0()
    {
        curEGC = null;
        ParseJsonConfig();

        //等待获得详细默认的houseID
        while (string.IsNullOrEmpty(GlobalConst.HouseID))
        {
            yield return new WaitForSeconds(1);
        }

        GetAllGoodsUnlockInfo();
    }
    /// <summary>
    /// Unity runs this Start as a coroutine because it returns IEnumerator. The JSON is parsed
    /// first so the scene objects have their components before unlock data arrives. The house ID
    /// must exist before any request.
    /// </summary>
    public IEnumerator Start()
    {
        curEGC = null;
        //读取配置Json
        ParseJsonConfig();
        //等待获得详细默认的houseID
        while (string.IsNullOrEmpty(GlobalConst.HouseID))
        {
            yield return new WaitForSeconds(1);
        }
        // Both calls only start requests; of the two answers, only the ranking one is waited for
        // below.
        GetAllGoodsUnlockInfo();
        GetRangeInfo_v();
        // If the ranking request fails, its error callback never sets the flag, so this loop keeps
        // polling once a second.
        while (!GetRangInfoOver)
        {
            yield return new WaitForSeconds(1);
        }
        Debug.Log("巴拉拉巴拉巴拉：刷新排名---"+EGoodsModeList.Count);

        // OrderByDescending is a stable sort, so items with equal Count keep their JSON order.
        var sortedEgMs = EGoodsModeList.OrderByDescending(s => (s.Count)).ToList<ExclusiveGoodsModel>(); //从大到小排序
        while (null == GoodsPanel.Instance)
        {
            yield return new WaitForSeconds(1);
        }
        GoodsPanel.Instance.FreshRanging(sortedEgMs);

    }

    private void GetAllGoodsUnlockInfo()
    {
        Debug.Log("start GetArtistItemInfos");
        // An item counts as unlocked only when its Status equals HutObjInfoStatus.UNLOCKED; any
        // other status marks it locked.
        Manager<HutHttpComp>.Instance.GetArtistItemInfos(GlobalConst.HouseID, (objList) =>
        {
            Debug.Log("//我要测试 --- GetArtistItemInfos --- " + objList.Count);
            foreach (var obj in objList)
            {

                string objName = obj.ObjectCode;
                int status = obj.Status;
                bool unlockFlag = false;
                if (status == HutObjInfoStatus.UNLOCKED)
                {
                    unlockFlag = true;
                }
                SetUnlockFlag(objName, unlockFlag);
            }
        }, (error) =>
        {
            dialogmanager.Instance.PopupFadeOutMessage(error);
        });
    }

    void OnDestroy()
    {
        EGoodsModeList.Clear();
        EGoodsModeList = null;
    }

    /// <summary>
    /// The JSON is an array of groups, each an array of objects whose string fields fill one model.
    /// Groups are flattened into EGoodsModeList in order. Fields the JSON does not set, such as
    /// Count, keep their defaults. The list is created only when null, so a second call appends the
    /// items again.
    /// </summary>
    void ParseJsonConfig()
    {
        if (null == EGoodsModeList)
        {
            EGoodsModeList = new List<ExclusiveGoodsModel>();
        }
        ArrayList EGoodsRootList = JSON.JsonDecode(Json.text) as ArrayList;
        foreach (var rootItem in EGoodsRootList)
        {
            ArrayList EGoodsSonList = rootItem as ArrayList;
            List<ExclusiveGoodsModel> EGoodsTempList = new List<ExclusiveGoodsModel>();
            foreach (var item in EGoodsSonList)
            {
                ExclusiveGoodsModel egm = new ExclusiveGoodsModel();
                // A missing key gives null from the Hashtable and a non-string value gives null
                // through "as string", so the field is then null.
                egm.ObjectName = (item as Hashtable)["ObjectName"] as string;
                egm.GoodsName = (item as Hashtable)["GoodsName"] as string;
                egm.PersonName = (item as Hashtable)["PersonName"] as string;
                egm.Description = (item as Hashtable)["Description"] as string;
                egm.TakedDes = (item as Hashtable)["TakedDes"] as string;
                egm.PicPath = (item as Hashtable)["PicPath"] as string;
                egm.TakedPicPath = (item as Hashtable)["TakedPicPath"] as string;
                egm.GoodsSpriteName = (item as Hashtable)["GoodsSpriteName"] as string;


                EGoodsTempList.Add(egm);
                FindEGoosObj(egm);
                EGoodsModeList.Add(egm);

            }
        }

    }



    /// <summary>
    /// Uses the same nested layout as the item config. Unlocked only for the exact text "true"; any
    /// other text or a missing key counts as locked.
    /// </summary>
    void ParseUnlockJsonConfig(string parseJson)
    {
        ArrayList UnlockList = JSON.JsonDecode(parseJson) as ArrayList;
        foreach (var rootItem in UnlockList)
        {
            ArrayList sonList = rootItem as ArrayList;
            foreach (var item in sonList)
            {
                string objectName = (item as Hashtable)["ObjectName"] as string;
                string unlockText = (item as Hashtable)["UnlockFlag"] as string;
                bool unlockFlag = false;
                if (unlockText == "true")
                {
                    unlockFlag = true;
                }
                SetUnlockFlag(objectName, unlockFlag);
            }
        }

    }

    /// <summary>
    /// Binds a model to the scene object found under ExclusiveGoodsDefaultPath and to its taken
    /// counterpart under TargetTakedGoodsDefaultPath. A model with no matching object gets no
    /// component.
    /// </summary>
    void FindEGoosObj(ExclusiveGoodsModel egm)
    {
        if (null == egm || string.IsNullOrEmpty(egm.ObjectName))
        {
            return;
        }
        var go = GameObject.Find(ExclusiveGoodsDefaultPath + egm.ObjectName);

        // Cuts the name at its last 'A' and appends "B", so "Box_A" becomes "Box_B". A name with
        // no 'A' makes LastIndexOf return -1, and Remove then throws ArgumentOutOfRangeException.
        string takedName = egm.ObjectName.Remove(egm.ObjectName.LastIndexOf('A')) + "B";
        var goTargetTaked = GameObject.Find(TargetTakedGoodsDefaultPath + takedName);



        if (null != go)
        {
            // AddComponent adds a new component on every call, so parsing twice gives the object a
            // second one.
            var eGoodsComp = go.AddComponent<ExclusiveGoodsComponent>();
            eGoodsComp.EGoodsModel = egm;
            eGoodsComp.targetTakedGoods = goTargetTaked;
        }
    }

    /// <summary>
    /// Expects both a SpectrumController and the component added by FindEGoosObj on the object, so
    /// ParseJsonConfig must run first. Empty names and objects not found are skipped.
    /// </summary>
    void SetUnlockFlag(string objName, bool unlockFlag)
    {
        if (string.IsNullOrEmpty(objName))
        {
            return;
        }
        var go = GameObject.Find(ExclusiveGoodsDefaultPath + objName);
        if (null == go)
        {
            return;
        }
        var sc = go.GetComponent<SpectrumController>();
        if (unlockFlag)
        {
            sc.SetColor(TakedHighlightColor);
        }
        else
        {
            sc.SetColor(HighlightColor);
        }
        //设置追光时间，呼吸灯闪烁
        sc.FlashSpeed = UnityEngine.Random.value * 1.5f + 0.5f;

        var eGoodsComp = go.GetComponent<ExclusiveGoodsComponent>();
        eGoodsComp.UnlockFlag = unlockFlag;
    }

    /// <summary>
    ///我为专属单品点赞
    /// </summary>
    public void LikeGoods() {
        Debug.Log("start LikeGoods");
        // Acts on curEGM, so an item must have been clicked first.
        Manager<HutHttpComp>.Instance.LikeHutObject(GlobalConst.HouseID, curEGM.ObjectName, GoodsLikeSuceess, GoodsLikeFail);
    }

    public void GoodsLikeSuceess(bool result) {
        Debug.Log("//我要测试 ---" + result);
        if (result) {
            // Only the local count is raised. The panel then shows it and the re-sorted ranking
            // without asking the server again.
            curEGM.Count ++;
            GoodsUI.curLikeCount.text = curEGM.Count.ToString();
            //刷新排行榜
            var sortedEgMs = EGoodsModeList.OrderByDescending(s => (s.Count)).ToList<ExclusiveGoodsModel>(); //从大到小排序
            GoodsUI.FreshRanging(sortedEgMs);
        }
        else
        {

        }

    }

    public void GoodsLikeFail(string error)
    {
        Debug.Log("LikeGoods~~~error:" + error);
        dialogmanager.Instance.PopupFadeOutMessage(error);
    }

    /// <summary>
    /// Each returned item gets ShowLikeCount as its count unless that is 0, in which case LikeCount
    /// is used: ShowLikeCount 0 with LikeCount 12 gives 12. A null list changes neither counts nor
    /// the flag.
    /// </summary>
    public void GetRangeInfo_v() { 
        Debug.Log("start GetArtistItemInfos");
        Manager<HutHttpComp>.Instance.GetArtistItemRank(GlobalConst.HouseID,
            (rangeList) =>{
                if (rangeList!=null) {

                    foreach (var obj in rangeList) { 
                        if (obj.ShowLikeCount == 0)
                        {
                            SetShowCount(obj.ObjectCode, obj.LikeCount);
                        }
                        else
                        {
                            SetShowCount(obj.ObjectCode,obj.ShowLikeCount);
                        }
                    }
                    // Start shows the first ranking itself; a later answer (the panel's auto refresh) is shown here.
                    if (GetRangInfoOver)
                    {
                        GoodsPanel.Instance.FreshRanging(EGoodsModeList.OrderByDescending(s => (s.Count)).ToList<ExclusiveGoodsModel>());
                    }
                    GetRangInfoOver = true;
                }
            },
            (error) =>
            {
                dialogmanager.Instance.PopupFadeOutMessage(error);
            });
    }

    /// <summary>
    /// 获得排名信息
    /// </summary>
    public void GetRangeInfo()
    {
        Debug.Log("start GetArtistItemInfos");
        Manager<HutHttpComp>.Instance.GetArtistItemRank(GlobalConst.HouseID, GetRanngeSuccess, GetRangeFail);
    }
    
    /// <summary>
    /// 获得排名信息后执行的回调函数
    /// </summary>
    /// <param name="rangeList"></param>
    private void GetRanngeSuccess(List<HutObjLikeCount> rangeList) {
        Debug.Log("//我要测试 --- GetArtistItemInfos --- " + (rangeList != null ? rangeList.Count : 0));
        if (rangeList!=null) {

            foreach (var obj in rangeList) {
                if (obj.ShowLikeCount == 0)
                {
                    SetShowCount(obj.ObjectCode, obj.LikeCount);
                }
                else
                {
                    SetShowCount(obj.ObjectCode,obj.ShowLikeCount);
                }
                
            }
        }
        // Also runs when the list is null, so the panel still opens with the counts it had.
        var sortedEgMs = EGoodsModeList.OrderByDescending(s => (s.Count)).ToList<ExclusiveGoodsModel>(); //从大到小排序
        ShowGoodsUI(sortedEgMs);

    }

    /// <summary>
    /// 展示uI界面
    /// </summary>
    /// <param name="sortedEgMs"></param>
    void ShowGoodsUI(List<ExclusiveGoodsModel> sortedEgMs) {

        // The old picture is unloaded before the current item's PicPath is loaded from Resources,
        // so switching items does not keep old textures loaded.
        Instance.GoodsUI.curLikeCount.text = curEGM.Count.ToString();
        Resources.UnloadAsset(Instance.GoodsUI.goodsPic.mainTexture);
        Instance.GoodsUI.goodsPic.mainTexture = null;
        Debug.Log(curEGM.PicPath);
        Texture tex = Resources.Load<Texture>(curEGM.PicPath);
        Instance.GoodsUI.goodsPic.mainTexture = tex;
        Instance.GoodsUI.FreshRanging(sortedEgMs);//刷新排行榜
        dialogmanager.Instance.OpenDialog(Instance.GoodsUI.gameObject, true);
    }
    private void GetRangeFail(string error)
    {
        dialogmanager.Instance.PopupFadeOutMessage(error);
    }

    /// <summary>
    /// Linear search: only the first model with this ObjectName is updated, and codes with no match
    /// are ignored.
    /// </summary>
    public void SetShowCount(string ObjectCode, int likeCount) {
        if (string.IsNullOrEmpty(ObjectCode)|| null==EGoodsModeList)
        {
            return;
        }
        foreach (var egm in EGoodsModeList)
        {
            if (egm.ObjectName == ObjectCode)
            {
                egm.Count = likeCount;
                break;
            }
        }
    }

}
