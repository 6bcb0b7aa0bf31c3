/*
 * A dialog with two modes chosen by InitInfo. Input mode shows the other panel and enables the
 * input's collider so a code can be typed. Display mode shows the my panel with the auto user's
 * invite code. BtnClick acts on the mode that InitInfo stored: in input mode it sends a non-empty
 * code to LotteryController, and otherwise it shows the user's own code in a popup and a label.
 */
using UnityEngine;

public class LotteryUIInvitationcode : MonoBehaviour
{
    public UILabel Title;   //抬头
    public UILabel normallabel;
    public UIInput inputvalue;
    public UILabel btnname;
    /// <summary>
    /// Starts false, so BtnClick acts in display mode until InitInfo is called with true.
    /// </summary>
    private bool isInputMode = false;
    public GameObject my;
    public GameObject other;
    public UILabel mynumber;

    //初始化信息
    public void InitInfo(bool isinput = false)
    {
        isInputMode = isinput;
        if (isinput == true)            //填写邀请码
        {
            my.SetActive(false);
            other.SetActive(true);

            // Enabling the collider lets the input take touches in input mode; display mode leaves
            // it unchanged.
            inputvalue.GetComponent<BoxCollider>().enabled = true;
        }
        else                             //获取邀请码
        {
            my.SetActive(true);
            other.SetActive(false);
            Debug.Log (Manager<UserDao>.Instance.GetAutoUser().GetInviteCode());
            mynumber.text = Manager<UserDao>.Instance.GetAutoUser().GetInviteCode();
        }

    }


    public void BtnClick()
    {
        if (isInputMode == true)
        {
            // An empty entry only shows a two-second prompt and sends nothing.
            if(string.IsNullOrEmpty(inputvalue.value))
            {
                dialogmanager.Instance.PopupFadeOutMessage("请输入邀请码", 0, 2.0f);
            }
            else
            {
                LotteryController.Instance.Invitedcode(inputvalue.value);
            }
        }
        else                                               //只是获得邀请码
        {
            dialogmanager.Instance.PopupFadeOutMessage("您的邀请码是：" + Manager<UserDao>.Instance.GetAutoUser().GetInviteCode(), 0, 3.0f);
            normallabel.text = "您的邀请码是：" + Manager<UserDao>.Instance.GetAutoUser().GetInviteCode(); 
        }
    }
}
