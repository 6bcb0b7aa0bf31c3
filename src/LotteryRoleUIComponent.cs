/*
 * Role dialog behaviour. It plays its mask and content tweens forward to open and in reverse to
 * close. Its close paths either return to the join form, change the announcement timing, or
 * restore the hidden join panel.
 */
using UnityEngine;

public class LotteryRoleUIComponent : MonoBehaviour
{
    public TweenAlpha maskTa;
    public TweenScale contentTs;

    public LotteryJoinedUIComponent CurJonedUIComponent;

    public GameObject JoinedUI;

    void Start()
    {

    }

    public void CloseRole_0()
    {

        maskTa.PlayReverse();
        contentTs.PlayReverse();
    }

    public void CloseRole()
    {
        PageAnimation mainPa = gameObject.GetComponent<PageAnimation>();

        // CurJonedUIComponent must already be set by OpenRoleUI. The join panel comes back at 70%
        // of this page's InOutTime.
        StartCoroutine(CurJonedUIComponent.CloseRoleAfter(mainPa.InOutTime));

        dialogmanager.Instance.CloseDialog(true);
    }

    //关闭名牌成功页面之后
    public void CloseRole_v()
    {
        // A set RoleBeforeJoinedFlag swaps this dialog for a new join form. Otherwise, an
        // AnnounceSO of Other becomes RoleAfterJoined with a plain close, and any other value goes
        // through CloseRole.
        if (GlobalConst.RoleBeforeJoinedFlag)
        {
            dialogmanager.Instance.CloseDialog(true);
            GlobalConst.RoleBeforeJoinedFlag = false;
            dialogmanager.Instance.OpenDialog(JoinedUI, true, 8.0f, null, null);
        }
        else
        {

            if (LotteryUIController.Instance.AnnounceSO == AnnounceShowOpportunity.Other)
            {
                LotteryUIController.Instance.AnnounceSO = AnnounceShowOpportunity.RoleAfterJoined;
                dialogmanager.Instance.CloseDialog(true);
            }
            else
            {
                CloseRole();
            }
        }
    }

    public void OpenRole()
    {
        TweenScale ts = contentTs;
        ts.enabled = true;
        ts.Play();

        TweenAlpha ta = maskTa;
        ta.enabled = true;
        ta.Play();
    }
}
