/*
 * Drives the gallery painting UI: it shows a painting's picture, like count and description, sends
 * likes to the server and redraws a like ranking. A static Instance is set in Awake for other
 * scripts. OpenExcGoods_v registers a back handler and opens a GoodsPanelV1 dialog, passing itself
 * in so that dialog's like and close buttons call back here. CloseGoodsUI fires that back event,
 * which plays the content tween in reverse and hides the mask afterwards. All painting data comes
 * from ExclusiveGoodsController's current model and list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
///  画廊名画UI层
/// </summary>
public class GoodsPanel : MonoBehaviour {

    public static GoodsPanel Instance;
    public UILabel desUI;

    public UITexture goodsPic;
    public UILabel curLikeCount;
    public UISprite maskUI;

    public Transform desUIAnchorTarget;
	
	public TypewriterEffect twirteE;
    public TweenPosition goodsConentTP;

    public GameObject ZanT;

    public GameObject ExcGoodsPanel;

    public List<UISlider> RangingUIList = new List<UISlider>();
    public List<UILabel> RangingLabelList = new List<UILabel>();
    public List<UISprite> RangingSpriteList = new List<UISprite>();

    void Awake() {
        Instance = this;
    }

    void Start()
    {
    }

    public void CloseTakedUI() {
        dialogmanager.Instance.CloseDialog(true);
    }

    /// <summary>
    /// 刷新排行榜的数值
    /// </summary>
    /// <param name="sortedEgMs"></param>
    public void FreshRanging(List<ExclusiveGoodsModel> sortedEgMs) {

        // Expects sortedEgMs in descending count order with at least one entry; the first is the
        // top row and the bar scale. The three Ranging lists need as many entries as sortedEgMs.
        // Counts 10, 5 and 0 give bars of 1, 0.5 and GoodsRangingZeroShowPercent, and a ratio
        // under GoodsRangingMinShowPercent is raised to it.
        float baseValue = sortedEgMs[0].Count;
        RangingUIList[0].value = 1f;
		if (baseValue == 0) {
			RangingUIList[0].value = GlobalConst.GoodsRangingZeroShowPercent;
		}
        RangingLabelList[0].text = sortedEgMs[0].Count.ToString();
        RangingSpriteList[0].spriteName = sortedEgMs[0].GoodsSpriteName;
        // The current painting's row is switched to the white background.
        if (ExclusiveGoodsController.Instance.curEGM!=null&&sortedEgMs[0].ObjectName == ExclusiveGoodsController.Instance.curEGM.ObjectName) {
            RangingUIList[0].transform.GetComponent<RankChanggeBg>().ToWhite();
        }

        for (int i = 1; i < sortedEgMs.Count;i++ )
        {
			// When the top count is zero, every bar uses the zero percentage, which also avoids
			// dividing by zero.
			if (baseValue == 0||sortedEgMs[i].Count==0) {
				RangingUIList[i].value = GlobalConst.GoodsRangingZeroShowPercent;
			} else {
				RangingUIList[i].value = sortedEgMs[i].Count / baseValue;
				if (RangingUIList[i].value<GlobalConst.GoodsRangingMinShowPercent) {
					RangingUIList[i].value = GlobalConst.GoodsRangingMinShowPercent;
				}
			}
            RangingLabelList[i].text = sortedEgMs[i].Count.ToString();
            RangingSpriteList[i].spriteName = sortedEgMs[i].GoodsSpriteName;
            if (ExclusiveGoodsController.Instance.curEGM != null && sortedEgMs[i].ObjectName == ExclusiveGoodsController.Instance.curEGM.ObjectName)
            {
                RangingUIList[i].transform.GetComponent<RankChanggeBg>().ToWhite();
            }
        }
    }

    public void StopWriteAnchor() {
        // Reads the effect from desUI's object rather than the twirteE field, and detaches the
        // label's bottom edge from its anchor target only while text is still being typed.
        TypewriterEffect twirteE = desUI.gameObject.GetComponent<TypewriterEffect>();
        if (twirteE.isActive) {
            Debug.Log("StopWriteAnchor");
            desUI.bottomAnchor.target=null;
        }
    }

    public void LikeGoods() {
        ExclusiveGoodsController.Instance.LikeGoods();
    }

    public void OpenExcGoods() {//点击墙上画打开图片
        if (ExclusiveGoodsController.Instance.curEGM!=null) {
            curLikeCount.text = ExclusiveGoodsController.Instance.curEGM.Count.ToString();

            //先释放,再赋与
            Resources.UnloadAsset(goodsPic.mainTexture);
            goodsPic.mainTexture = null;

            goodsPic.mainTexture = (Texture)Resources.Load(ExclusiveGoodsController.Instance.curEGM.PicPath);
            // Unlocked paintings show TakedDes, locked ones their Description.
            if (ExclusiveGoodsController.Instance.curEGC.UnlockFlag)
            {
                desUI.text = ExclusiveGoodsController.Instance.curEGM.TakedDes;
            }
            else {
                desUI.text = ExclusiveGoodsController.Instance.curEGM.Description;
            }
            ZanT.SetActive(false);
            goodsConentTP.gameObject.SetActive(true);
            goodsConentTP.enabled = true;
            goodsConentTP.Play();
            maskUI.gameObject.SetActive(true);
        }
    }

    public void OpenExcGoods_v() {
        // Registers OnAndroidBack under ExclusiveUIId before the dialog opens, so a later back
        // event closes this UI.
        Manager<AndroidBack>.Instance.AddBackEvt(GlobalConst.ExclusiveUIId, OnAndroidBack, new object[0]);
        // Opens the ExcGoodsPanel prefab as a dialog and hands this panel to its GoodsPanelV1, so
        // likes and closing route back here.
        GameObject assetObj = dialogmanager.Instance.OpenDialog(ExcGoodsPanel, true, 8f, null, null);
        GoodsPanelV1 info = assetObj.GetComponent<GoodsPanelV1>();
        info.SetInfo(this);
    }

    public void CloseGoodsUI()
    {
        Manager<AndroidBack>.Instance.OnBackEvt(new object[0]);
    }
	//按下手机back键和点击关闭UI统一这个方法
	private void OnAndroidBack(object[] args){
		AndroidBackGoodsUI();	
	}

	private void AndroidBackGoodsUI(){
		goodsConentTP.PlayReverse();
		ZanT.SetActive(false);
		//关闭背景遮罩放在动画结束之后
		StartCoroutine(CloseGoodsAfter());
	}

	private IEnumerator CloseGoodsAfter(){
		// Uses the tween's own duration so the wait matches the reverse slide, and
		// GlobalConst.UIIsShow is cleared only once the mask is gone.
		yield return new WaitForSeconds(goodsConentTP.duration);
		maskUI.gameObject.SetActive(false);
		GlobalConst.UIIsShow = false;
	}
    /// <summary>
    /// 给物品点赞
    /// </summary>
    public void GoodsLike_v1() {
        // Counts the like locally: on success the current model's count goes up by one, and the
        // list is re-sorted and the ranking redrawn without fresh server data.
        Manager<HutHttpComp>.Instance.LikeHutObject(GlobalConst.HouseID, ExclusiveGoodsController.Instance.curEGM.ObjectName, (result) =>
        {
            Debug.Log("//我要测试 ---"+result);
            if (result) {
                ExclusiveGoodsController.Instance.curEGM.Count++;
                curLikeCount.text = ExclusiveGoodsController.Instance.curEGM.Count.ToString();

                // OrderByDescending is stable, so paintings with equal counts keep their list
                // order.
                List<ExclusiveGoodsModel> sortedEgMs = ExclusiveGoodsController.Instance.EGoodsModeList.OrderByDescending(s => s.Count).ToList();

                FreshRanging(sortedEgMs);
                ZanT.SetActive(true);

                ExclusiveGoodsRangeComponent.Instance.OpenRangUI();

            }
        }, (error) => {
            dialogmanager.Instance.PopupFadeOutMessage(error,0,2f);
        });

    }

    /// <summary>
    /// 给画点赞，直接从服务器刷新出点赞次数
    /// </summary>
    public void GoodsLike_v2(GameObject zanTx, UILabel curLikeCountLable)
    {
        // The loading dialog opened by GoodsPanelV1.GoodsLike is closed on each failure path here.
        Manager<HutHttpComp>.Instance.LikeHutObject(GlobalConst.HouseID, ExclusiveGoodsController.Instance.curEGM.ObjectName, (result) =>
        {
            Debug.Log("//我要测试 ---" + result);
            if (result) {
                Manager<HutHttpComp>.Instance.GetArtistItemRank(GlobalConst.HouseID,(rangeList) => {
					if(rangeList!=null){
						Debug.Log("物品数量==="+rangeList.Count);
						foreach(HutObjLikeCount rank in rangeList){
							// A zero ShowLikeCount falls back to the real LikeCount; for example,
							// ShowLikeCount 0 with LikeCount 7 stores 7.
							if(rank.ShowLikeCount==0){
								ExclusiveGoodsController.Instance.SetShowCount(rank.ObjectCode,rank.LikeCount);
							}else{
								ExclusiveGoodsController.Instance.SetShowCount(rank.ObjectCode,rank.ShowLikeCount);
							}
							// Only the current painting's label is refreshed, read from the model
							// after SetShowCount has updated it.
							if(rank.ObjectCode==ExclusiveGoodsController.Instance.curEGM.ObjectName){
								curLikeCountLable.text = ExclusiveGoodsController.Instance.curEGM.Count.ToString();
							}
						}
						List<ExclusiveGoodsModel> sortedEgMs = ExclusiveGoodsController.Instance.EGoodsModeList.OrderByDescending(s => s.Count).ToList();
						FreshRanging(sortedEgMs);
					}
                    // The loading dialog closes once the ranking answer arrives, with a list or not.
                    dialogmanager.Instance.CloseDialog(true);
                }, (error) => {
                    dialogmanager.Instance.CloseDialog(true);
					dialogmanager.Instance.PopupFadeOutMessage(error, 0, 2f);
                });
                // These steps follow the GetArtistItemRank call directly and do not depend on its
                // callback.
                if (null != zanTx)
                {
                    zanTx.SetActive(true);
                }
                //增加点赞音效
                GetComponent<AudioSource>().Play();
                ExclusiveGoodsRangeComponent.Instance.OpenRangUI();
			}
        }, (error) => {
            dialogmanager.Instance.CloseDialog(true);
            dialogmanager.Instance.PopupFadeOutMessage(error, 0, 2f);
        });
    }

    public void CloseRangUI() {
        // Finds the ranking component on this object or its children.
        ExclusiveGoodsRangeComponent rangeComp = gameObject.GetComponentInChildren<ExclusiveGoodsRangeComponent>();
        rangeComp.CloseRangUI();
    }
}
