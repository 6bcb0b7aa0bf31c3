/// <summary>
/// Lifecycle order, PreLoading (0) through Destroying (6).
/// </summary>
public enum SceneStatu
{
    PreLoading,//预加载
    Loading,//加载资源
    Rendering,//渲染
    Ready,//准备游戏
    Running,//运行游戏
    PreDestroying,//即将销毁该场景的设置
    Destroying,//销毁该场景的设置
}
