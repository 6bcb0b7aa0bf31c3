/*
 * Holds the phone field, submit button and two reset canvases; input is valid when the phone
 * matches a pattern.
 */
using System;
using UnityEngine;

namespace FamilyLogin
{
[Serializable]
public class UserExistsInputForm : IInputForm
{
    public Transform Phone;
    public Transform SubmitBtn;
    public GameObject ResetPwdCanvas0;
    public GameObject ResetPwdCanvas1;

    public bool IsInputValid()
    {
        return (UIUtils.IsPhoneValid(Phone));
    }
}
}
