/*
 * Shared static settings and state: the asset bundle server and file suffixes, loading hints,
 * current house and artist ids, ranking display thresholds, sign-in counters, lottery messages and
 * UI ids. All are mutable statics any script can change. CameraSwitcher and OneTouchOffsetter read
 * UIIsShow to block camera movement while a panel is open.
 */
using UnityEngine;

public class GlobalConst
{
    public static string ABServerUrl = "http://192.168.199.129";
    public static string ABSuffixAndr = "_Andr.assetBunldes";
    public static string ABSuffixIOS = "_IOS.assetBunldes";

    public static string ResourceDownloadHint = "正在努力下载资源……";
    public static string EstablishSceneHint = "场景创建中，请稍等……";

    public static string HouseID = string.Empty;
    public static string HouseName = string.Empty;
    public static string ArtistId = string.Empty;
    public static bool RangingFreshFlag = false;

    /// <summary>
    /// These percentages are fractions, so 0.02 means 2 percent.
    /// </summary>
    public static float GoodsRangingMinShowPercent = 0.02f; //小于这个百分比后不在标签上显示
    public static float GoodsRangingZeroShowPercent = 0.01f; //小于这个百分比后在标签上显示为0.0%
    public static float RangingAutoFreshingDuration = 10f;//自动刷新排名的间隔

    /// <summary>
    /// RepeatSignCount is the target streak length, while NowSignCount tracks the current streak.
    /// </summary>
    public static int RepeatSignCount = 7; //连续签到的次数
    public static int NowSignCount = 0;//实际上连续签到的次数
    public static int TotalSignCount = 0; //总计签到次数
    public static bool IsSignToday = false; //今日是否已签到
    public static float SignPersonMinDis = 0.052f; //签到小人进入灯柱和海报架的最小距离

    public static bool RoleBeforeJoinedFlag = true;

    public static string LotteryOverMsg = "本轮抽奖已结束，请期待下一轮抽奖！";
    public static string LotteryNoMpMsg = "名牌不足！";
    public static string LotteryJointedSuccessMsg = "恭喜你，获得了一张名牌！";
    public static string LotteryUIId = "lottery";
    public static bool UIIsShow = false;

    public static string ExclusiveUIId = "exclusive";
    public static string ExclusiveRangUIId = "exclusiveRang";

    public static string RoomBackId = "room";
}
