/*
 * Valid when both checks pass; && skips the phone check, and its red marking, whenever the
 * password check fails.
 */
using System;
using UnityEngine;

namespace FamilyLogin
{
[Serializable]
public class UserLoginInputForm : IInputForm
{
    public Transform Phone;
    public Transform Password;
    public Transform LoginBtn;

    public bool IsInputValid()
    {
        return (UIUtils.IsPasswdValid(Password)) 
            && (UIUtils.IsPhoneValid(Phone));
    }
}
}
