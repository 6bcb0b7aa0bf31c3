/*
 * Shows and performs a daily sign-in on a row of stars. Start copies the total, the cycle count
 * and today's flag from GlobalConst into the label, the heart and the first NowCount stars. If
 * today is not yet signed, SignOneDay sends the request; a success raises the counters, wraps the
 * cycle, lights the new star and flies a star to a fixed point. CloseDialog plays a follow-up
 * animation only after such a success.
 */
using UnityEngine;
using System.Collections;

public class SignTotal : MonoBehaviour {
    private int NowCount;
    private bool IsSignToday;

    public Transform pointtrans;
    public UILabel allday;
    public GameObject redlove;
    public GameObject movestar;
    public GameObject BigCard;
    bool isSignSuccess;
    void Start()
    {
        // Without an assigned label, the first child label named day is used, and such a child
        // must exist for the next lines.
        if (allday == null)
        {
            //获取havesigndaytxt
            UILabel[] labels = gameObject.GetComponentsInChildren<UILabel>();//获取当前预制体下的所有UILabel
            foreach (UILabel item in labels)//遍历
            {
                if (item.gameObject.name == "day")
                {
                    allday = item;
                    break;
                }
            }
        }
        allday.text = GlobalConst.TotalSignCount.ToString();
        NowCount = GlobalConst.NowSignCount;
        IsSignToday = GlobalConst.IsSignToday;
        Debug.Log(IsSignToday);
        if (IsSignToday)
        {
            redlove.SetActive(true);
        }
        // Children 0 to NowCount-1 get their star lit; for example, NowCount 3 lights the first
        // three, and each child needs a child named star.
        for (int i = 0; i < pointtrans.childCount; i++)
        {
            if (i < NowCount)
            {
                pointtrans.GetChild(i).FindChild("star").gameObject.SetActive(true);
            }
        }
    }

    public void SignOneDay()
    {
        if (!IsSignToday)
        {
            dialogmanager.Instance.OpenLoading(8f);
            HutHttpComp.Instance.UserHutSign(GlobalConst.HouseID, sa =>
            {
                if (sa)
                {
                    GetComponent<AudioSource>().Play();

                    GlobalConst.NowSignCount++;
                    GlobalConst.TotalSignCount++;
                    GlobalConst.IsSignToday = true;
                    // Example with RepeatSignCount 7: the count goes from 7 to 8, becomes 8 % 7 =
                    // 1, and all stars are cleared first. Reaching exactly 7 does not wrap.
                    if (GlobalConst.NowSignCount > GlobalConst.RepeatSignCount)
                    {
                        GlobalConst.NowSignCount = GlobalConst.NowSignCount % GlobalConst.RepeatSignCount;
                        // A new cycle: the stars of the last one go out.
                        for (int i = 0; i < pointtrans.childCount; i++)
                        {
                            pointtrans.GetChild(i).FindChild("star").gameObject.SetActive(false);
                        }
                    }
                    NowCount = GlobalConst.NowSignCount;
                    IsSignToday = GlobalConst.IsSignToday;
                    // Index NowCount-1, counted from 0, is the star for the day just signed.
                    pointtrans.GetChild(NowCount - 1).FindChild("star").gameObject.SetActive(true);
                    dialogmanager.Instance.CloseDialog(true);
                    isSignSuccess = true;
                    // The label is raised from its own text, not from TotalSignCount, so it must
                    // hold an integer.
                    allday.text = (int.Parse(allday.text) + 1).ToString();
                    redlove.SetActive(true);

                    //移动的星星
                    StartCoroutine(Starmoveani(pointtrans.GetChild(NowCount - 1).localPosition));
                    RegisterController.Instance.SignSuccessCloseHightL();
                }
            }
           , fa => {
            dialogmanager.Instance.CloseDialog(true);
            dialogmanager.Instance.PopupFadeOutMessage(fa, 0, 2f);
        });
        }
        else
        {
            Debug.Log("今天已经签到");
            dialogmanager.Instance.PopupFadeOutMessage("今天已经签到过了呦!", 0, 2f);
        }
    }

    IEnumerator Starmoveani(Vector3 pos)
    {
        // After 0.7 seconds the star moves from the lit point to (210, 287) over one second and
        // hides when done; every call adds a new TweenPosition.
        yield return new WaitForSeconds(0.7f);
        movestar.transform.localPosition = pos;
        movestar.SetActive(true);
        TweenPosition move = movestar.AddComponent<TweenPosition>();
        move.from = movestar.transform.localPosition;
        move.to = new Vector3(210, 287, 0);
        move.duration = 1f;
        move.AddOnFinished(delegate { movestar.SetActive(false); });
    }

    public void CloseDialog()
    {
        AndroidBack.Instance.RemoveBackEvt("sign");
        //签到
        if (isSignSuccess)
        {
            RegisterController.Instance.PlayRegAnimation();
        }
        dialogmanager.Instance.CloseDialog(true);
    }
}
