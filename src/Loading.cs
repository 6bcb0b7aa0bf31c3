/*
 * Singleton facade used by SceneMain for the loading screen. Open shows UIStartLoading in
 * portrait, and a coroutine instantiates the animation prefab for the scene type, registers it,
 * sets the progress target and registers a callback that loads the scene asynchronously. The
 * setter methods forward to UIStartLoading, so they depend on Open having assigned uiStartLoading.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 处理加载
/// </summary>
public class Loading : Manager<Loading>
{
    public delegate void OnLoadSceneOver();
    private bool loadOver = false;

    private UIStartLoading uiStartLoading;

    private OnLoadSceneOver loadSceneOver;
    private SceneManager.SceneType sceneType;

    private float time;
    private GameObject homeload;

    void Start()
    {
    }

    void Update()
    {
    }

    /// <summary>
    /// 加载场景
    /// </summary>
    public void Open(SceneManager.SceneType type = SceneManager.SceneType.HutDynamicBase)
    {

        uiStartLoading = UIManager.Instance.uiStartLoading;

        // Each branch opens the screen in portrait; only the prefab path differs, and any other
        // scene type gets no animation prefab.
        if (type == SceneManager.SceneType.HutDynamicBase)
        {
            uiStartLoading.open(ScreenOrientation.Portrait, type);
            StartCoroutine(DownLoad("Loading/HomeUILoading", type));
        }
        else if (type == SceneManager.SceneType.Live)
        {
            uiStartLoading.open(ScreenOrientation.Portrait, type);
            StartCoroutine(DownLoad("Loading/LiveUILoading", type));
        }
        else
        {
            uiStartLoading.open(ScreenOrientation.Portrait, type);
            StartCoroutine(DownLoad("", type));
        }
    }

    /// <summary>
    /// 设置信息
    /// </summary>
    /// <param name="name">资源名称，</param>
    public void SetInfo(string name)
    {
        // Forwards to UIStartLoading, which is fetched only in Open, so calls made before Open hit
        // a null field.
        uiStartLoading.SetInfo(name);
    }

    /// <summary>
    /// 设置进度条
    /// </summary>
    /// <param name="index">资源加载比例，</param>
    public void SetProgress(float index)
    {
        uiStartLoading.SetProgress(index);
    }

    /// <summary>
    /// 设置提示 不常用字段
    /// </summary>
    public void SetHint(string tishi)
    {
        uiStartLoading.SetHint(tishi);
    }

    /// <summary>
    /// 场景加载完成
    /// </summary>
    public void SetLoadSceneOver(OnLoadSceneOver over)
    {
        uiStartLoading.SetLoadSceneOver(over);
    }

    /// <summary>
    /// 下载完成
    /// </summary>
    public void SetDownSceneOver(OnLoadSceneOver over)
    {
        uiStartLoading.SetDownSceneOver(over);
    }

    void OnGUI()
    {

    }

    IEnumerator DownLoad(string paht, SceneManager.SceneType type)
    {
        if (!string.IsNullOrEmpty(paht))
        {
            // The path is relative to a Resources folder; the loaded prefab is replaced by its
            // instantiated copy.
            homeload = Resources.Load<GameObject>(paht);
            homeload = Instantiate<GameObject>(homeload);
            UILoading uiLoading = homeload.GetComponentInChildren<UILoading>();
            yield return new WaitForEndOfFrame();
            // The animation is handed over one end-of-frame after it is instantiated; SetUILoading
            // reparents it under the loading screen.
            uiStartLoading.SetUILoading(uiLoading);
        }
        // Sets the bar target to TargetProgress (90 by default); when the bar reaches it, the
        // download callback below fires.
        uiStartLoading.SetProgress(UIStartLoading.Instance.TargetProgress);
        uiStartLoading.SetDownSceneOver(() =>
        {
            // The scene is loaded by the enum name, so each SceneType value must match a scene
            // name, for example "HutDynamicBase".
            Application.LoadLevelAsync(type.ToString());
        });
    }

}
