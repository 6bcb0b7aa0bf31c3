using System;
using UnityEngine;

namespace FamilyLogin
{
[Serializable]
public class UserRegisterInputForm : IInputForm
{
    public Transform NickName;
    public Transform Phone;
    public Transform Password;
    public Transform RepeatPassword;
    public Transform Captch;
    public Transform RegisterBtn;

    /// <summary>
    /// Each check is on the left of &amp;&amp;, so every one runs and tints its field even after an
    /// earlier one fails.
    /// </summary>
    public bool IsInputValid()
    {
        bool flag = true;
        flag = (UIUtils.IsNickNameValid(NickName)) && flag;
        flag = (UIUtils.IsPhoneValid(Phone)) && flag;
        flag = (UIUtils.IsPasswdValid(Password)) && flag;
        flag = (UIUtils.IsPassRepeatedSame(Password, RepeatPassword)) && flag;
        flag = (UIUtils.IsCaptchaVaild(Captch)) && flag;
        return flag;
    }
}
}
