/*
 * Holds the registration fields; input is valid only when nickname, phone, password, repeated
 * password and captcha all pass their checks.
 */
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

    public bool IsInputValid()
    {
        bool valid = true;
        // Each check sits left of && valid, so every check runs even after an earlier failure and
        // each can mark its own field red.
        valid = (UIUtils.IsNickNameValid(NickName)) && valid;
        valid = (UIUtils.IsPhoneValid(Phone)) && valid;
        valid = (UIUtils.IsPasswdValid(Password)) && valid;
        valid = (UIUtils.IsPassRepeatedSame(Password, RepeatPassword)) && valid;
        valid = (UIUtils.IsCaptchaVaild(Captch)) && valid;
        return valid;
    }
}
}
