/*
 * Reports UI button clicks and live or hut sessions to the GA analytics API. Start initialises it
 * with the app key and ServerURL.UmengChanel when the component starts. Each click method logs one
 * named event.
 */
using UnityEngine;
using Umeng;

public class UmengStat : Manager<UmengStat>{

    void Start()
    {
        GA.StartWithAppKeyAndChannelId("UMENG_APP_KEY", ServerURL.UmengChanel);
    }

    public void LiveStarBtnClick()
    {
        GA.Event("LiveStarBtnClick");
   
    }
    public void HutStarBtnClick()
    {
        GA.Event("HutStarBtnClick");
     
    }
    public void ConfessionBtnClick()
    {
        GA.Event("ConfessionBtnClick");
        
    }
    public void LotteryEnterBtnClick()
    {
        GA.Event("LotteryEnterBtnClick");
        
    }
    public void StartLiveBtnClick()
    {
        GA.Event("StartLiveBtnClick");
       
    }
    public void SignInBtnClick()
    {
        GA.Event("SignInBtnClick");
       
    }
    public void LikeObjectBtnClick()
    {
        GA.Event("LikeObjectBtnClick");
        
    }
    public void GetLiveChannel()
    {
        GA.Event("GetLiveChannel");
       
    }
    /// <summary>
    /// StartLive and FinishLive, like StartHut and FinishHut, bracket a level named "Live" or
    /// "Hut". The finish call names the same level as its start call.
    /// </summary>
    public void StartLive()
    {
        GA.StartLevel("Live");
    }
    public void FinishLive()
    {
        GA.FinishLevel("Live");
    }
    public void StartHut()
    {
        GA.StartLevel("Hut");
    }
    public void FinishHut()
    {
        GA.FinishLevel("Hut");
    }
}
