/*
 * Closes the collected-item dialog by hiding the current item's scene object, showing its
 * targetTakedGoods in its place, then closing the dialog through dialogmanager.
 */
using UnityEngine;

public class TakedPanel : MonoBehaviour
{

    public UILabel desUI;
    public UITexture takedGoodsPic;
    public UISprite maskUI;

    void Start()
    {

    }

    void Update()
    {

    }

    public void CloseTakedUI()
    {
        ExclusiveGoodsController.Instance.curEGC.gameObject.SetActive(false);
        ExclusiveGoodsController.Instance.curEGC.targetTakedGoods.SetActive(true);
        dialogmanager.Instance.CloseDialog(true);
    }
}
