using UnityEngine;

/// <summary>
/// Sits on the profile panel's child "ScriptsManager": fetches a user and shows it in the fields
/// PersonalInfoAniManager edits, and saves the edits back.
/// </summary>
public class PersonalInfoManager : MonoBehaviour
{
    public static PersonalInfoManager Instance;

    private User user;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// With loading a spinner shows until the answer comes.
    /// </summary>
    public void FetchMyUserInfo(bool loading = false)
    {
        FetchOtherUserInfo(OpenPersonalInfo.Instance.userID, loading);
    }

    public void FetchOtherUserInfo(string uid, bool loading = false)
    {
        if (loading)
            dialogmanager.Instance.OpenLoading(8, "PersonalInfo");
        Manager<UserHttpComp>.Instance.FetchUserInfo(uid, FetchUserInfoSuccess, FetchUserInfoFail);
    }

    private void FetchUserInfoSuccess(User res)
    {
        dialogmanager.Instance.CloseDialog("PersonalInfo", false);
        user = res;
        PersonalInfoAniManager ani = transform.parent.GetComponentInChildren<PersonalInfoAniManager>(true);
        ani.NicknameLabel.text = user.UserInfo.Nickname;
        ani.NicknameInput.value = user.UserInfo.Nickname;
        ani.SignLabel.text = user.UserDetail.Sign;
        ani.SignInput.value = user.UserDetail.Sign;
        // Same placeholders as the header in OpenPersonalInfo.
        ani.Star.spriteName = string.IsNullOrEmpty(user.UserDetail.Horoscope) ? "xz1" : user.UserDetail.Horoscope;
        ani.Call.text = string.IsNullOrEmpty(user.UserDetail.Attribute) ? "属性" : user.UserDetail.Attribute;
    }

    private void FetchUserInfoFail(string msg)
    {
        dialogmanager.Instance.CloseDialog("PersonalInfo", false);
        dialogmanager.Instance.PopupFadeOutMessage(msg);
    }

    /// <summary>
    /// Saves the nickname, signature, star and call shown on the panel, then updates the header.
    /// </summary>
    public void UpdateInfo()
    {
        PersonalInfoAniManager ani = transform.parent.GetComponentInChildren<PersonalInfoAniManager>(true);
        user.UserInfo.Nickname = ani.NicknameLabel.text;
        user.UserDetail.Sign = ani.SignLabel.text;
        user.UserDetail.Horoscope = ani.Star.spriteName;
        user.UserDetail.Attribute = ani.Call.text;
        Manager<UserHttpComp>.Instance.UpdateUserInfo(Manager<UserDao>.Instance.GetAutoUser(), user.UserInfo, user.UserDetail, result =>
        {
            OpenPersonalInfo.Instance.UpdateInfo(user.UserInfo.Nickname, user.UserDetail.Attribute, user.UserDetail.Horoscope);
        }, FetchUserInfoFail);
    }
}
