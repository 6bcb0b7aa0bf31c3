using UnityEngine;

public class SceneManager
{
    private static Loading loading;
    /// <summary>
    /// 加载场景
    /// </summary>
    public static void LoadScene(SceneType type)
    {
        // Goes through the shared Loading instance, which drives the UIStartLoading screen.
        Manager<Loading>.Instance.Open(type);
    }
    /// <summary>
    /// 场景类型 
    /// </summary>
    public enum SceneType
    {
        Login,            /// 登陆
        MainPage,         ///  选择房间
        OBa,              ///  OBa
        HutDynamicBase,   ///  房间
        Live              ///  直播
    }
}
