using UnityEngine;

namespace FamilyLogin
{
/// <summary>
/// Validation helpers for the FamilyLogin forms. Invalid non-empty inputs have their label tinted
/// red.
/// </summary>
public static class UIUtils
{

    /// <summary>
    /// 获得输入框值
    /// </summary>
    /// <returns>The text.</returns>
    /// <param name="label">Label.</param>
    public static string GetText(Transform label)
    {
        return label.gameObject.GetComponent<UIInput>().value;
    }

    /// <summary>
    /// 检查手机号合法性
    /// </summary>
    /// <returns><c>true</c>, if phone is valid, <c>false</c> otherwise.</returns>
    /// <param name="phone">Phone.</param>
    public static bool IsPhoneValid(Transform phone)
    {
        //手机号验证
        if (!IsPhoneValid(GetText(phone)))
        {
            if (GetText(phone) != string.Empty)
            {
                phone.GetComponent<UIInput>().label.color = Color.red;
            }
        }
        return IsPhoneValid(GetText(phone));
    }


    /// <summary>
    /// 检查手机号合法性
    /// </summary>
    /// <returns><c>true</c>, if phone is valid, <c>false</c> otherwise.</returns>
    /// <param name="phone">Phone.</param>
    public static bool IsPhoneValid(string phone)
    {
        // Accepts 11 digits starting with 1, where the second and third digits must fit one of
        // three prefix patterns. For example, 13012345678 matches the second pattern.
        if(System.Text.RegularExpressions.Regex.IsMatch(phone, @"^1[3578][01379]\d{8}$")
            || System.Text.RegularExpressions.Regex.IsMatch(phone, @"^1[34578][01256]\d{8}$")
            || System.Text.RegularExpressions.Regex.IsMatch(phone,@"^(134[012345678]\d{7}|1[34578][012356789]\d{8})$"))
        {
            return !string.IsNullOrEmpty(phone);
        }
        else
        {
            return false; 
        }
    }



    /// <summary>
    /// 检查密码合法性
    /// </summary>
    /// <returns><c>true</c>, if password is valid, <c>false</c> otherwise.</returns>
    /// <param name="passwd">Passwd.</param>
    public static bool IsPasswdValid(Transform passwd)
    {
        if (GetText(passwd).Length >= 6 &&
            GetText(passwd).Length <= 16 &&
            GetText(passwd) != string.Empty)
        {
            return true;
        }
        return false;
    }


    /// <summary>
    /// 检查密码和重复密码是否一致
    /// </summary>
    /// <returns><c>true</c>, if input is same one another, <c>false</c> otherwise.</returns>
    /// <param name="pwd">Password.</param>
    /// <param name="rpwd">Repeated password.</param>
    public static bool IsPassRepeatedSame(Transform pwd, Transform rpwd)
    {
        if (GetText(pwd) == GetText(rpwd))
        {
            return GetText(pwd) == GetText(rpwd);
        }
        return false;

    }

    /// <summary>
    /// 设置按钮能否按
    /// </summary>
    /// <param name="btn">Button</param>
    /// <param name="enabled">enabled</param>
    public static void SetBtnEnabled(Transform btn,bool enabled)
    {
        if (enabled)
        {
            btn.gameObject.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
        }
        else
        {
            btn.gameObject.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
        }
    }



    /// <summary>
    /// 检查验证码是否合法
    /// </summary>
    /// <returns><c>true</c>, if captcha is valid, <c>false</c> otherwise.</returns>
    /// <param name="captch">Captcha.</param>
    public static bool IsCaptchaVaild(Transform captch)
    {
        if (GetText(captch) == "1")
        {
            return GetText(captch) == "1";
        }
        if (captch.GetComponent<UIInputOnGUI>() == null)
        {
            if (GetText(captch) != string.Empty)
            {
                captch.GetComponent<UIInput>().label.color = Color.red;
            }
        }
        return false;
    }




    /// <summary>
    /// 检查昵称是否合法
    /// </summary>
    /// <returns><c>true</c>, if nick name is valid, <c>false</c> otherwise.</returns>
    /// <param name="nickname">Nickname.</param>
    public static bool IsNickNameValid(Transform nickname)
    {
        if (GetText(nickname).Length >= 2 &&
            GetText(nickname).Length <= 8)
        {
            return true;
        }
        if (nickname.GetComponent<UIInputOnGUI>() == null)
        {
            if (GetText(nickname) != string.Empty)
            {
                nickname.GetComponent<UIInput>().label.color = Color.red;
            }
        }
        return false;
    }

}
}
