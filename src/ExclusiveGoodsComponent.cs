/*
 * Makes a scene object clickable as an exclusive item. Start makes sure it has a BoxCollider so
 * OnMouseDown can fire. A click, unless dialogs are queued or a UI is shown, stores this object
 * and its model on the controller and opens the detail panel. The first click on a locked item
 * also turns off its highlight.
 */
using UnityEngine;

public class ExclusiveGoodsComponent : MonoBehaviour {
    public ExclusiveGoodsModel EGoodsModel;
    public bool UnlockFlag = false;
    public GameObject targetTakedGoods;

    BoxCollider bc;
    private bool hightlinghtFlag = true;
    HighlightableObject hightlight;


	// Use this for initialization
	void Start () {
        bc = GetComponent<BoxCollider>();
        if (null == bc)
        {
            bc = gameObject.AddComponent<BoxCollider>();
        }
	}

    public void OpenGoods()
    {
        // Open and Close act only once a model is set, as FindEGoosObj does when it adds this
        // component.
        if (EGoodsModel != null) {
            gameObject.SetActive(true);
        }
    }

    public void CloseGoods()
    {
        if (EGoodsModel != null)
        {
            gameObject.SetActive(false);
        }
    }
	

    void OnMouseDown()
    {
        if (dialogmanager.Instance.QueueCount()>0) {
            return;
        }

        if (GlobalConst.UIIsShow) {
            return;
        }
        // Set before the panel opens so that later controller calls such as LikeGoods act on this
        // item.
        ExclusiveGoodsController.Instance.curEGC = this;
        ExclusiveGoodsController.Instance.curEGM = EGoodsModel;

        
        //显示详情UI
        GoodsPanel.Instance.OpenExcGoods_v();
        //取消追光效果
        if(!UnlockFlag && hightlinghtFlag){
            if(null == hightlight)
            {
                hightlight = gameObject.GetComponent<HighlightableObject>();
            }
            hightlight.enabled = false;
            // The flag stays false after this, so the highlight is never touched again.
            hightlinghtFlag = false;
        }
    }

}
