/*
 * Base class for scene scripts: each setter makes sure the Loading object is active, then forwards
 * the call to it, so a scene can report progress even while the loading screen is hidden.
 */
using UnityEngine;

public class SceneMain : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }

    /// <summary>
    /// 激活组件
    /// </summary>
    private void GameObjcetActive()
    {
        // isActiveAndEnabled is false when either the object or the component is inactive; only
        // the object is activated here.
        if (!Manager<Loading>.Instance.isActiveAndEnabled)
        {
            Manager<Loading>.Instance.gameObject.SetActive(true);
        }
    }

    public virtual void SetInfo(string name = null)
    {
        GameObjcetActive();
        Manager<Loading>.Instance.SetInfo(name);
    }

    public virtual void SetProgress(float index)
    {
        GameObjcetActive();
        Manager<Loading>.Instance.SetProgress(index);
    }

    public virtual void SetHint(string tishi)
    {
        GameObjcetActive();
        Manager<Loading>.Instance.SetHint(tishi);
    }

    public virtual void SetLoadSceneOver(Loading.OnLoadSceneOver over)
    {
        GameObjcetActive();
        Manager<Loading>.Instance.SetLoadSceneOver(over);
    }

    public virtual void SetDownSceneOver(Loading.OnLoadSceneOver over)
    {
        GameObjcetActive();
        Manager<Loading>.Instance.SetDownSceneOver(over);
    }
}
