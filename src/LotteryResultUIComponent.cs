/*
 * Builds the winner list panel. SetResult clones the row template once per user under a vertical
 * grid. ShowNextResult clears those rows and asks LotteryUIController for the next list. Start
 * caches the grid's starting position so that each fill puts the grid back there.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class LotteryResultUIComponent : MonoBehaviour
{
    public LotteryResultItem ResultItem;

    public UIGrid ResultRoot;

    public UILabel ResultTitle;

    Texture curTT;

    private Vector3 ReRootInitLocPos = Vector3.zero;
    // Use this for initialization
    void Start()
    {
        ReRootInitLocPos = new Vector3(ResultRoot.transform.localPosition.x, ResultRoot.transform.localPosition.y, ResultRoot.transform.localPosition.z);
    }

    /// <summary>
    /// An iterator with no waits. Nothing runs until it is enumerated, for example by
    /// StartCoroutine, and then the whole body completes in the first step.
    /// </summary>
    public IEnumerator SetResult(List<LotteryUser> result)
    {
        Debug.Log("不不不不不不不 SetResult" + result.Count + "===" + (null == ResultItem));
        if (null == ResultItem)
        {
            yield break;
        }

        for (var i = 0; i < result.Count; i++)
        {
            GameObject go = GameObject.Instantiate(ResultItem.gameObject);
            LotteryResultItem goLR = go.GetComponent<LotteryResultItem>();

            goLR.gameObject.name = "ResultItem" + i;

            goLR.transform.parent = ResultRoot.transform;

            goLR.Name.text = result[i].Name;
            Debug.Log("//我要测试---" + goLR.Name.text + "---" + result[i].Mobile + "---" + result[i].UserInfo.AvatarUrl);
            // Keeps the first three and last four characters around four stars, so 12345678901
            // becomes 123****8901. A mobile shorter than 11 characters throws.
            goLR.Mobile.text = result[i].Mobile.Substring(0, 3) + "****" + result[i].Mobile.Substring(7, 4);

            string avatarURL = result[i].UserInfo.AvatarUrl;
            LoadImage.CreateSingleton().SetAsyncImage(avatarURL, goLR.avatar, false);

            HSY_Color bgColor = go.GetComponentInChildren<HSY_Color>();
            // The row background colour is chosen by the row index i.
            bgColor.SetColor(i);

            // Assigning transform.parent keeps the clone's world transform, so scale, rotation and
            // position are reset here to seat it in the grid.
            goLR.gameObject.transform.localScale = Vector3.one;
            goLR.gameObject.transform.localRotation = Quaternion.identity;
            goLR.gameObject.transform.localPosition = Vector3.zero;

            goLR.gameObject.SetActive(true);
        }

        ResultRoot.transform.localPosition = new Vector3(ReRootInitLocPos.x, ReRootInitLocPos.y, ReRootInitLocPos.z);

        // Lays rows out vertically in 500 by 80 cells and repositions once, after all rows are
        // added.
        ResultRoot.arrangement = UIGrid.Arrangement.Vertical;
        ResultRoot.cellWidth = 500.0f;
        ResultRoot.cellHeight = 80.0f;
        ResultRoot.enabled = true;
        ResultRoot.Reposition();

    }

    public void ShowNextResult()
    {
        // While a reveal still animates the next one is refused, so the rows and panel stay as they are.
        if (!LotteryUIController.Instance.EnablNextResult)
        {
            return;
        }
        TweenScale ts = gameObject.GetComponent<TweenScale>();
        ts.PlayReverse();

        // Destroy takes effect at the end of the frame, so the old rows still exist when
        // ShowLotteryResult is called below.
        List<Transform> trans = ResultRoot.GetChildList();
        foreach (Transform t in trans)
        {
            Destroy(t.gameObject);
        }
        LotteryUIController.Instance.ShowLotteryResult();
    }


    private IEnumerator ShowNext()
    {
        // Waits half a second, then asks for the next results.
        yield return new WaitForSeconds(0.5f);
        LotteryUIController.Instance.ShowLotteryResult();
    }
}
