/*
 * Handles press and click on a main-page menu item, choosing the action by the GameObject's name.
 * Pressing shows the first child and releasing hides it. A click opens a logout confirm, opens a
 * notice or page dialog with an Android back handler that closes it, starts an Android feedback
 * activity, shows a message, or loads the audio list and opens a music player primed from saved
 * PlayerPrefs values.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using com.drarivel.medialist;

public class ItemClick : MonoBehaviour
{
    AudioItem ai;
    KplayerCtrl kplayerCtrl;
    AndroidJavaClass FB;
    AndroidJavaObject FBobj;
    void OnEnable()
    {
        // Looked up each time the item is enabled; if no object named KVideoManager exists,
        // GetComponent is called on null and throws.
        kplayerCtrl = GameObject.Find("KVideoManager").GetComponent<KplayerCtrl>();
    }
    void OnPress(bool isPressed)
    {
        if (isPressed)
        {
            // Child 0 serves as the pressed highlight, so the item needs at least one child or
            // GetChild throws.
            transform.GetChild(0).gameObject.SetActive(true);
        }
        else
        {
            transform.GetChild(0).gameObject.SetActive(false);
        }
    }

    void OnClick()
    {
        // Any name not listed below does nothing on click.
        switch (gameObject.name)
        {
            case "music":
                StartCoroutine(PlayMusic());
                break;

            case "login":
                dialogmanager.Instance.SetAndroidBack(null, null, null);
                dialogmanager.Instance.OpenCommonBox("确定登出账号？", () =>
                {
                }, () =>
                {
                    // Confirming logout removes the back event, forces portrait, clears stored
                    // user data and closes the player before the Login scene loads.
                    Manager<AndroidBack>.Instance.RemoveBackEvt(null);
                    if (Screen.orientation != ScreenOrientation.Portrait)
                        Screen.orientation = ScreenOrientation.Portrait;
                    Manager<UserDao>.Instance.CleanUserMeta();
                    GetAudios.Instance.playerCtrl.close();
                    Application.LoadLevel("Login");
                }, null, null, cancelType: true);
                break;

            //视频
            case "video":
                Manager<AndroidBack>.Instance.AddBackEvt("video", OnALLBack);
                dialogmanager.Instance.OpenDialog("Prefabs/notice/Notice");
                break;

            //帮助
            case "menu":
                // Builds the feedback agent from Unity's current activity through JNI, so this
                // branch works only in the Android player.
                FB = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                FBobj = FB.GetStatic<AndroidJavaObject>("currentActivity");
                FBobj = new AndroidJavaObject("com.umeng.fb.FeedbackAgent", FBobj);
                FBobj.Call("startFeedbackActivity");
                break;

            case "sign":
                Manager<AndroidBack>.Instance.AddBackEvt("sign", OnALLBack);
                dialogmanager.Instance.OpenDialog("Prefabs/MainGalaxy/CallusPage");

                break;

            //消息
            case "mes":
                Manager<AndroidBack>.Instance.AddBackEvt("mes", OnALLBack);
                dialogmanager.Instance.PopupFadeOutMessage("功能暂未开放，敬请期待", 0);
                break;
        }
    }

    private void OnLogOutback(object[] obj)
    {
    }

    //ALL通用返回方法Dialog.close为true
    private void OnALLBack(object[] obj)
    {
        // Shared back handler registered by the video, sign and mes branches; it closes the top
        // dialog.
        dialogmanager.Instance.CloseDialog(true);
    }
    IEnumerator PlayMusic()
    {
        ai = new AudioItem(null);
        Debug.Log(kplayerCtrl == null);
        GetAudios.Instance.GetAudio();
        yield return Manager<GameData>.Instance.AudioList;
        GameObject go = dialogmanager.Instance.OpenDialog("Prefabs/Music/MusicPlayer");
        go.GetComponent<UIPanel>().depth = 10;
        // Each saved key fills its AudioItem field only when present; an absent key leaves that
        // field as the constructor set it.
        if (PlayerPrefs.HasKey("AudioURI"))
        {
            ai.uri = PlayerPrefs.GetString("AudioURI");
        }
        if (PlayerPrefs.HasKey("AudioId"))
        {
            ai.id = PlayerPrefs.GetString("AudioId");
        }
        if (PlayerPrefs.HasKey("AudioDuration"))
        {
            ai.duration = PlayerPrefs.GetInt("AudioDuration");
        }

        if (PlayerPrefs.HasKey("Singer"))
        {
            ai.artist = PlayerPrefs.GetString("Singer");
        }
        if (PlayerPrefs.HasKey("Title"))
        {
            ai.title = PlayerPrefs.GetString("Title");
            Debug.Log(ai.title + "音乐名称");
        }
        yield return new WaitForEndOfFrame();
        // The player, the shared audio list and the restored item reach the dialog's MusicPlayer
        // only after the end-of-frame wait.
        go.GetComponent<MusicPlayer>().SetPlayer(kplayerCtrl, Manager<GameData>.Instance.AudioList,ai);
    }
}
