/*
 * Join form panel showing the name and mobile entries. It checks that both are non-empty before
 * passing them to LotteryUIController.Joined. It can hide itself while the role dialog is open,
 * and CloseRoleAfter brings it back.
 */
using System.Collections;
using UnityEngine;

public class LotteryJoinedUIComponent : MonoBehaviour
{
    public UILabel UserNameLabel;
    public UILabel UserMobileLabel;

    public GameObject RoleGo;

    public void SetDefaultUserInfo(string name, string mobile)
    {
        UserNameLabel.text = name;
        UserMobileLabel.text = mobile;
    }

    public void Submit()
    {
        // The name is checked first, so with both fields empty only the name message appears.
        if (string.IsNullOrEmpty(UserNameLabel.text))
        {
            dialogmanager.Instance.PopupFadeOutMessage("抽奖人为空");
        }
        else if (string.IsNullOrEmpty(UserMobileLabel.text))
        {
            dialogmanager.Instance.PopupFadeOutMessage("联系电话为空");
        }
        else
        {
            Debug.Log("submit");
            LotteryUIController.Instance.Joined(UserNameLabel.text, UserMobileLabel.text);
        }
    }

    public void CloseLotteryJoinedUI()
    {
        LotteryUIController.Instance.uiCount--;
        dialogmanager.Instance.CloseDialog(true);
    }

    public void OpenRoleUI()
    {
        // The role dialog gets a reference back to this panel, which stays hidden until
        // CloseRoleAfter reactivates it.
        GameObject go = dialogmanager.Instance.OpenDialog(RoleGo, true, 8.0f, null, null);

        LotteryRoleUIComponent lruc = go.GetComponent<LotteryRoleUIComponent>();
        lruc.CurJonedUIComponent = this;

        gameObject.SetActive(false);
    }

    public IEnumerator CloseRoleAfter(float duration)
    {
        // Reappears at 70% of the given time, so a duration of 0.5 s waits 0.35 s.
        yield return new WaitForSeconds(duration * 0.7f);
        Debug.Log(gameObject.name);
        gameObject.SetActive(true);
    }

}
