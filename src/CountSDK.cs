using UnityEngine;
using System.Collections.Generic;

//友盟统计SDK对应API教程 http://dev.umeng.com/analytics/ios-doc/sdk-manual-ios#1_1
public class CountSDK : MonoBehaviour {

	// Use this for initialization
	void Start () {

        //注册App Key 和渠道 
        Umeng.Analytics.StartWithAppKeyAndChannelId("YOUR_UMENG_APP_KEY", "App Store");
        // Kept after the start call so the app key and channel are registered before this and
        // before SignIn reports a profile.
        Umeng.Analytics.UpdateOnlineConfig();
        SignIn();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    // 玩家充值
    public void TopUp() {
        // Reports 10.00 paid through the App Store source, paired with 1000.00 in-game currency.
        Umeng.GA.Pay(10.00f, Umeng.GA.PaySource.AppStore, 1000.00f);
    }

    // 玩家购买
    public void BuySomething() {
        // Item "helmet", count 1, price 1000.00.
        Umeng.GA.Buy("helmet", 1, 1000.00f);
    }

    // 玩家使用某种道具
    public void UseSomething() {
        // Item "mangic_bottle", count 2, price 50.00.
        Umeng.GA.Use("mangic_bottle", 2, 50.00f);
    }

    // 玩家登入
    public void SignIn() {

        Umeng.GA.ProfileSignIn("playerID");

        // Signs in the same ID again, this time tagged with provider "WB".
        Umeng.GA.ProfileSignIn("playerID", "WB");
    }

    // 玩家晋级
    public void Upgrade() {
        Umeng.GA.SetUserLevel(2);
    }

    // 玩家获得连续登入/签到的奖励
    public void ContinuousloginRewards() {
        // A 1000.00 reward attributed to Source2.
        Umeng.GA.Bonus(1000.00f, Umeng.GA.BonusSource.Source2);
    }

    // 带参数及不带参数的自定义事件计数
    public void EventSomething() {

        // 这条语句表示发生了一次event onEvent(Context context, String eventId)
        Umeng.Analytics.Event("Forward");

        //event统计
        Umeng.Analytics.Event("player_dead", "level1");

        // Values are strings, so a number like 3 is sent as the text "3".
        Dictionary<string, string> param = new Dictionary<string, string>();
        param["book"] = "3";

        // 这条表示发生了带参event,标识,属性,value； map中对应的value只支持String和Number,后台UI只对带小写m的参数做聚合
        Umeng.Analytics.Event("purchase", param);
    }

    // 自定义事件时长统计
    public void TimeOverallLengthStart() {
        // 启动一个名叫"各关卡通关情况"的事件    EventBegin(String event_id);    EventEnd(String event_id);
        Umeng.Analytics.EventBegin("522742475");

		// 还可以为明细记录事件哦  EventBeginWithPrimarykeyAndAttributes(String event_id, String primarykey, Map<String, String> unused);   
		// EventEndWithPrimarykey(String event_id, String primarykey);
		Dictionary<string, string> attributes = new Dictionary<string, string>();
		attributes["type"] = "popular";
		attributes["artist"] = "jjlin";
		// Same event id with a distinct primary key opens a separate timed record per song.
		Umeng.Analytics.EventBeginWithPrimarykeyAndAttributes("music", "song1", attributes);

		Dictionary<string, string> attributes2 = new Dictionary<string, string>();
		attributes2["type"] = "popular";
		attributes2["artist"] = "jobs";
		Umeng.Analytics.EventBeginWithPrimarykeyAndAttributes("music", "song2", attributes2);
    }

    /// <summary>
    /// Pair with TimeOverallLengthStart; every id and key ended here was begun there.
    /// </summary>
    public void TimeOverallLengthEnd() {
        // 结束事件,在重大关卡结束的地方调用  
        Umeng.Analytics.EventEndWithPrimarykey("music", "song1");
        // Each end call must match the event id and key used at begin.
        Umeng.Analytics.EventEndWithPrimarykey("music", "song2");
        // 结束一个名叫 "各关卡通关情况" 的事件 EventEnd(String event_id)
        Umeng.Analytics.EventEnd("522742475");
    }
}
