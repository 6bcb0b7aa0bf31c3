/*
 * Shows the user's nickname, call and horoscope from the server, and opens the personal info
 * dialog on click. Start takes the user id from the saved auto-login user or from LoginManager,
 * then requests user and galaxy info. FetchUserInfoSuccess fills the labels, using fallbacks for
 * blank values. It also stores the avatar URL in CacheManager.HEAD and loads the avatar into this
 * object's UITexture.
 */
using UnityEngine;

public class OpenPersonalInfo : MonoBehaviour 
{
   public static OpenPersonalInfo Instance;
   public GameObject PersonalInfoPanel;
   public UILabel Nickname;
   public UILabel Call;
   public UISprite Horoscope;
   public string userID=string.Empty;

	void Start () 
	{
        // Instance stays unset until Start runs, not Awake.
        Instance=this;
        if (Manager<GameData>.Instance.Auto==Login.Auto)
        {
          userID=Manager<UserDao>.Instance.GetAutoUser().UserID;
        }
        else
        {
          userID=LoginManager.Instance.Userid;
        }
        UserInfo();
        
       Manager<ArtistHttpComp>.Instance.FetchGalaxyInfo(FetchGalaxyInfoSuccess,FethGalaxyInfoFail);

	}

    public void UserInfo()
    {
      
       Manager<UserHttpComp>.Instance.FetchUserInfo(userID, FetchUserInfoSuccess, FetchUserInfoFail);
    }
	
    private void  FetchGalaxyInfoSuccess(GalaxyInfo galaxyInfo)
    {
    }

    private void  FethGalaxyInfoFail(string msg)
    {
         dialogmanager.Instance.PopupFadeOutMessage(msg);
    }

    private void FetchUserInfoFail(string msg)
    {
        dialogmanager.Instance.PopupFadeOutMessage(msg);
    }

    private void FetchUserInfoSuccess(User user)
    {
        Nickname.text = user.UserInfo.Nickname;
        // A blank attribute shows "属性", and a blank horoscope shows sprite "xz1".
        if (string.IsNullOrEmpty(user.UserDetail.Attribute))
        {
            Call.text = "属性";
        }
        else
        {
            Call.text = user.UserDetail.Attribute;
        }
        if (string.IsNullOrEmpty(user.UserDetail.Horoscope))
        {
            Horoscope.spriteName = "xz1";
        }
        else
        {
            Horoscope.spriteName = user.UserDetail.Horoscope;
        }  
		// ClipImage downloads from this URL when GameData has no cached head image.
		Manager<CacheManager>.Instance.HEAD=user.UserInfo.AvatarUrl;
        LoadImage.CreateSingleton().SetAsyncImage(user.UserInfo.AvatarUrl, transform.GetComponent<UITexture>());
  }

    /// <summary>
    /// A null or empty argument leaves that field unchanged.
    /// </summary>
    public void UpdateInfo(string nickname=null,string call=null,string horoscope=null)
    {
        if(!string.IsNullOrEmpty(nickname))
            Nickname.text=nickname;
            
        if(!string.IsNullOrEmpty(call))
            Call.text=call;
            
        if(!string.IsNullOrEmpty(horoscope))
            Horoscope.spriteName=horoscope;
           
    }

    #region panel的点击事件

    void OnClick()
    {
      GameObject personalInfo = dialogmanager.Instance.OpenDialog(PersonalInfoPanel);
      // The opened dialog needs a child named ScriptsManager that holds a PersonalInfoManager.
      personalInfo.transform.FindChild("ScriptsManager").GetComponent<PersonalInfoManager>().FetchMyUserInfo();
    }

    #endregion
}
