/*
 * Fills the painting dialog opened by GoodsPanel.OpenExcGoods_v and routes its buttons back to
 * that GoodsPanel. SetInfo must run before CloseGoodsUI or GoodsLike, since both call through the
 * stored panel.
 */
using UnityEngine;

public class GoodsPanelV1 : MonoBehaviour
{

    public UILabel desUI;
    public UITexture goodsPic;
    public UILabel curLikeCount;
    public UISprite maskUI;

    public GameObject ZanT;

    GoodsPanel goodsP;

    // Use this for initialization
    void Start()
    {
    }

    public void SetInfo(GoodsPanel curGP)
    {
        // The panel is kept even when no painting is current, so closing calls through it.
        goodsP = curGP;
        if (ExclusiveGoodsController.Instance.curEGM != null)
        {
            // Loads the same picture, count and description as GoodsPanel.OpenExcGoods, choosing
            // TakedDes for unlocked paintings.
            curLikeCount.text = ExclusiveGoodsController.Instance.curEGM.Count.ToString();

            //先释放,再赋与
            Resources.UnloadAsset(goodsPic.mainTexture);
            goodsPic.mainTexture = null;

            goodsPic.mainTexture = (Texture)Resources.Load(ExclusiveGoodsController.Instance.curEGM.PicPath);
            if (ExclusiveGoodsController.Instance.curEGC.UnlockFlag)
            {
                desUI.text = ExclusiveGoodsController.Instance.curEGM.TakedDes;
            }
            else
            {
                desUI.text = ExclusiveGoodsController.Instance.curEGM.Description;
            }
            maskUI.gameObject.SetActive(true);
        }
    }

    public void CloseGoodsUI()
    {
        //如果点赞标示是正在显示的
        if (ZanT.activeSelf)
        {
            goodsP.CloseRangUI();
        }
        //如果当前是获得的物品则复原
        if ((null != ExclusiveGoodsController.Instance.curEGC) && ExclusiveGoodsController.Instance.curEGC.UnlockFlag)
        {
            // An unlocked item's scene object is hidden and its targetTakedGoods shown, the same
            // swap that TakedPanel.CloseTakedUI makes.
            ExclusiveGoodsController.Instance.curEGC.gameObject.SetActive(false);
            ExclusiveGoodsController.Instance.curEGC.targetTakedGoods.SetActive(true);
        }
        dialogmanager.Instance.CloseDialog(true);
    }

    /// <summary>
    /// 画廊名画点赞
    /// </summary>
    public void GoodsLike()
    {
        //打开UI加载显示圆圈圈
        dialogmanager.Instance.OpenLoading(8f, null, null);
        // Passes this dialog's ZanT and like label so the server's counts land here; GoodsLike_v2
        // closes the loading circle.
        goodsP.GoodsLike_v2(ZanT, curLikeCount);
    }
}
