/*
 * Keeps a last-in, first-out stack of back-button handlers keyed by a caller id. AddBackEvt
 * registers a handler. Each Escape press, which is how Unity reports the Android back key, pops
 * and runs the newest handler. When none is registered, a confirmation box opens whose second
 * callback quits the application. A handler runs at most once, because its stack entry and
 * dictionary entry are removed before the call.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class AndroidBack : Manager<AndroidBack>
{
    private class AndroidInfo
    {
        public System.Action<object[]> BackEvt;
        public object[] objs;

        public AndroidInfo(System.Action<object[]> evt, params object[] os)
        {
            this.BackEvt = evt;
            this.objs = os;
        }

        /// <summary>
        /// Extra arguments replace everything after the first stored value, which is always the
        /// registering id. Stored {"room", 5} called with {true} becomes {"room", true}. The
        /// callback is then cleared, so a second call does nothing.
        /// </summary>
        public void OnBackEvt(params object[] os)
        {
            if (BackEvt != null)
            {
                if (os.Length > 0)
                {
                    object[] temp = new object[] { objs[0] };
                    object[] newObjs = new object[temp.Length + os.Length];
                    temp.CopyTo(newObjs, 0);
                    os.CopyTo(newObjs, temp.Length);
                    objs = newObjs;
                }
                BackEvt(objs);
                BackEvt = null;
            }
        }

    }
    /// <summary>
    /// Holds the suffixed ids in registration order, with the most recent on top.
    /// </summary>
    Stack<string> BackQueue = new Stack<string>();//安卓手机物理返回键池
    Dictionary<string, AndroidInfo> BackInfoDic = new Dictionary<string, AndroidInfo>();
    /// <summary>
    /// 每针检查 安卓返回键是否被点击
    /// </summary>
    void Update()
    {

        if ((Application.platform == RuntimePlatform.Android &&
            Input.GetKeyDown(KeyCode.Escape)) || Input.GetKeyDown(KeyCode.Escape))
        {
            OnBackEvt();
        }
    }

    public bool AddBackEvt(string id, Action<object[]> evt, params object[] objs)
    {
        // The "_evt" key is checked before the push, so registering the same id twice returns
        // false and leaves the stack unchanged.
        string tId = id + "_evt";
        object[] Fst = new object[] { id,};
        object[] nobjs = new object[Fst.Length + objs.Length];
        Fst.CopyTo(nobjs, 0);
        if (objs.Length>0)
            objs.CopyTo(nobjs, Fst.Length);
        if (BackInfoDic.ContainsKey(tId))
        {
            return false;
        }
        BackInfoDic[tId] = new AndroidInfo(evt, nobjs);

        BackQueue.Push(tId);
        return true;
    }

    /// <summary>
    /// rid 为添加 移除方法的实体
    /// </summary>
    /// <param name="rid"></param>
    /// <returns></returns>
    public bool RemoveBackEvt(string rid = null)
    {
        if (BackQueue.Count>0)
        {
            // With an id given, only the topmost handler can be removed, so callers must
            // unregister in reverse registration order. A null or empty id pops whatever is on
            // top, and an empty stack still returns true.
            if (!string.IsNullOrEmpty(rid) && BackQueue.Peek() != rid + "_evt")
            {
                return false;
            }
            string id = BackQueue.Pop();
            if (BackInfoDic.ContainsKey(id))
            {
                BackInfoDic[id] = null;
                BackInfoDic.Remove(id);
            }
        }
        return true;
    }

    public void RemoveBackEvtAll()
    {
        // Removes every registration, newest first, using the no-id form.
        while (BackQueue.Count > 0)
        {
            RemoveBackEvt();
        }      
    }

    public void OnBackEvt(params object[] objs)
    {
        if (BackQueue.Count > 0 )
        {
            // Because the entry is removed before the handler runs, the handler can register a new
            // handler under the same id without being rejected.
            string id = BackQueue.Pop();
            if (BackInfoDic.ContainsKey(id))
            {
                AndroidInfo info = BackInfoDic[id];
                BackInfoDic.Remove(id);
                Debug.LogError("OnBackEvt: " + id);
                info.OnBackEvt(objs);
                info = null;
            }
        }
        else
        {
            // The first callback is empty and the second ends the application.
            dialogmanager.Instance.OpenCommonBox("是否退出饭米粒", () =>
            { }, () =>
            {
                Application.Quit();
            }, null, "退出", true, false, null);
        }

        
    }

}
