/*
 * On click, closes the top dialog, opens the other-user dialog and has its PersonalInfoManager
 * load the user whose id is Uid.
 */
using UnityEngine;

public class OtherPersonalInfoManager : MonoBehaviour 
{
    public string Uid=string.Empty;
    public GameObject OtherPersonalInfo;
    void OnClick()
    {
        dialogmanager.Instance.CloseDialog(true);
        GameObject personalInfo = dialogmanager.Instance.OpenDialog(OtherPersonalInfo);
        Debug.Log("otherId" + Uid);
        personalInfo.transform.FindChild("ScriptsManager").GetComponent<PersonalInfoManager>().FetchOtherUserInfo(Uid);    
    }
}
