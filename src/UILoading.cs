using UnityEngine;

/// <summary>
/// Base for the animated overlay; createOver is set by subclasses once their frames are ready.
/// </summary>
public class UILoading : MonoBehaviour
{
    protected Loading.OnLoadSceneOver loadSceneOver;
    protected bool loadOver = false;

    /// <summary>
    /// 创建是否完成
    /// </summary>
    protected bool createOver = false;
    /// <summary>
    /// 用时
    /// </summary>
    protected float time;

	// Use this for initialization
	public virtual void Awake () 
    {
        loadOver = false;
	}

    public virtual void Start()
    {

    }

    // 场景切换动画
	public virtual void Update ()
    {
        time += Time.deltaTime;
	}
    /// <summary>
    /// 结束加载
    /// </summary>
    /// <param name="over"></param>
    public virtual void SetLoadOver(Loading.OnLoadSceneOver over)
    {
        // The screen calls this when the bar reaches its target; the subclass decides when to run
        // the callback.
        loadOver = true;
        loadSceneOver = over;
    }
    /// <summary>
    /// 创建是否完成
    /// </summary>
    public virtual bool GetCreateOver()
    {
        return createOver;
    }
}
