/*
 * Holds the reset-password fields; input is valid when the password length check passes and both
 * password fields match.
 */
using System;
using UnityEngine;

namespace FamilyLogin
{
[Serializable]
public class ResetPwdInputForm : IInputForm
{
    public Transform Password;
    public Transform RepeatPassword;
    public Transform ResetBtn;

    public bool IsInputValid()
    {
        return (UIUtils.IsPasswdValid(Password)) && (UIUtils.IsPassRepeatedSame(Password, RepeatPassword));
    }
}
}
