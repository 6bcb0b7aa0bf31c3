/*
 * Shows sign-in progress by placing a boy and a girl figure part way toward their midpoint. Start
 * turns off the frame highlight and polls every second until a house ID is set. It then fetches
 * the sign data, stores the day counts and today's status globally, turns the highlight back on if
 * the user has not signed today, and snaps the figures and targets to the point for the count
 * within the repeat cycle. PlayRegAnimation sets the targets for the current count and starts the
 * walk in RegisterAnimatorComponent. The highlight methods turn the frame glow on or off from
 * IsSignToday.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Makes Unity add RegisterAnimatorComponent to this object; regComponent is still a separate field
/// that must be assigned.
/// </summary>
[RequireComponent(typeof(RegisterAnimatorComponent))]
public class RegisterController : MonoBehaviour
{
    public RegisterAnimatorComponent regComponent;
    public static RegisterController Instance = null;
    public GameObject RegisterFrame;
    private bool hightlinghtFlag = true;

    void Awake()
    {
        RegisterController.Instance = this;
    }

    IEnumerator Start()
    {
        HighlightableObject hightlight = RegisterFrame.GetComponent<HighlightableObject>();
        if (null != hightlight)
        {
            hightlight.enabled = false;
        }

        // Checks once a second, so the fetch starts up to a second after the house ID appears.
        while (string.IsNullOrEmpty(GlobalConst.HouseID))
        {
            yield return new WaitForSeconds(1);
        }
        Debug.Log("start GetHutSignData");
        Manager<HutHttpComp>.Instance.GetHutSignData(GlobalConst.HouseID, (HutSignData sa) =>
        {
            GlobalConst.NowSignCount = sa.Day;
            GlobalConst.TotalSignCount = sa.TotalDay;
            GlobalConst.IsSignToday = sa.TodaySign;
            Debug.Log("//我要测试 --- GetHutSignData --- " + GlobalConst.NowSignCount + "---" + GlobalConst.TotalSignCount + "---" + GlobalConst.IsSignToday);
            SetInitHightL();

            // Wraps the count into the cycle: with RepeatSignCount 7, a count of 10 becomes 3 and
            // 14 becomes 0.
            if ( GlobalConst.NowSignCount > GlobalConst.RepeatSignCount)
            {
                GlobalConst.NowSignCount = GlobalConst.NowSignCount % GlobalConst.RepeatSignCount;
            }
            // At 0 or a full cycle the figures are left where they are.
            if (GlobalConst.NowSignCount == 0 || GlobalConst.NowSignCount == GlobalConst.RepeatSignCount)
            {
                return;
            }
            float signCount = GlobalConst.NowSignCount;
            if (signCount == 0 && (GlobalConst.NowSignCount > 0))
            {
                return;
            }
            // signCount is a float, so this is real division: 3 / 7 is about 0.43, not 0.
            float percent = signCount / GlobalConst.RepeatSignCount;
            this.regComponent.BoyTarget.transform.position = MathTool.GetPointInTwoPoint(regComponent.BoyOrigin.transform.position, this.regComponent.MiddlePoit, percent);
            this.regComponent.GirlTarget.transform.position = MathTool.GetPointInTwoPoint(regComponent.GirlOrigin.transform.position, this.regComponent.MiddlePoit, percent);
            // Figures are placed on their targets directly, so loading shows the progress without
            // a walk.
            this.regComponent.BoyObj.transform.position = new Vector3(regComponent.BoyTarget.transform.position.x, regComponent.BoyTarget.transform.position.y, regComponent.BoyTarget.transform.position.z);
            this.regComponent.GirlObj.transform.position = new Vector3(regComponent.GirlTarget.transform.position.x, regComponent.GirlTarget.transform.position.y, regComponent.GirlTarget.transform.position.z);
        },
        (string fa) =>
        {
            // On failure the message is shown for two seconds and the figures stay put.
            dialogmanager.Instance.PopupFadeOutMessage(fa, 0, 2.0f);
        });
    }



    public void PlayRegAnimation()
    {
        Debug.Log("PlayRegAnimation");
        if (GlobalConst.NowSignCount == 0)
        {
            return;
        }
        float signCount = GlobalConst.NowSignCount;
        Debug.Log(signCount);
        // A full cycle sends both targets to the midpoint itself.
        if (signCount == GlobalConst.RepeatSignCount)
        {
            Debug.Log("签到已满！");
            this.regComponent.BoyTarget.transform.position = this.regComponent.MiddlePoit;
            this.regComponent.GirlTarget.transform.position = this.regComponent.MiddlePoit;
        }
        else
        {
            float percent = signCount / GlobalConst.RepeatSignCount;
            this.regComponent.BoyTarget.transform.position = MathTool.GetPointInTwoPoint(regComponent.BoyOrigin.transform.position, this.regComponent.MiddlePoit, percent);
            this.regComponent.GirlTarget.transform.position = MathTool.GetPointInTwoPoint(regComponent.GirlOrigin.transform.position, this.regComponent.MiddlePoit, percent);
        }
        // Only sets the flag; RegisterAnimatorComponent.Update does the movement in later frames.
        this.regComponent.PlayAnamitor();
    }



    public void SignSuccessCloseHightL()
    {
        Debug.Log("SignSuccessCloseHightL===" + GlobalConst.IsSignToday);
        // Turns the highlight off at most once until SetInitHightL sets the flag again.
        if (hightlinghtFlag && GlobalConst.IsSignToday)
        {
            HighlightableObject hightlight = RegisterFrame.GetComponent<HighlightableObject>();
            if (null != hightlight)
            {
                hightlight.enabled = false;
                hightlinghtFlag = false;
            }
        }
    }

    public void SetInitHightL()
    {
        Debug.Log("SignSuccessCloseHightL===" + GlobalConst.IsSignToday);
        // Sets the flag again so SignSuccessCloseHightL can turn the highlight off after the next
        // sign.
        if (!GlobalConst.IsSignToday)
        {
            HighlightableObject hightlight = RegisterFrame.GetComponent<HighlightableObject>();
            if (null != hightlight)
            {
                hightlight.enabled = true;
                hightlinghtFlag = true;
            }
        }
    }

}
