using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Opens dialogs under this object (tagged "dialogmanager") and keeps them in dialogQueue; the
/// newest is on top. The boxes are built in code, each with a UIPanel on its root:
/// "CommonBox": "Message", "BtnOk", "BtnCancel";
/// "InputBox": "Title", "Hint", "Input" (UIInput), "Note", "BtnOk", "BtnCancel";
/// "Loading": "Spinner"; "FadeOutMessage": "Label" (not queued).
/// Every button has a UILabel child "Label" and reacts to NGUI's OnClick.
/// </summary>
public class dialogmanager : MonoBehaviour
{
    public class Dialog
    {
        public GameObject go;
        public string key;
        public Action<string> onClose;
    }

    private class Click : MonoBehaviour
    {
        public Action action;

        void OnClick()
        {
            action();
        }
    }

    public static dialogmanager Instance;

    public List<Dialog> dialogQueue = new List<Dialog>();

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// A scene's dialogs go with the scene: what is still open when a level has loaded is closed.
    /// </summary>
    void OnLevelWasLoaded(int level)
    {
        while (dialogQueue.Count > 0)
            Close(dialogQueue[dialogQueue.Count - 1], false);
    }

    public GameObject OpenDialog(string path)
    {
        return OpenDialog(Resources.Load<GameObject>(path));
    }

    /// <summary>
    /// Opens a copy of prefab. With lift its panels are raised so that its root panel sits
    /// depthStep above the dialog under it; without, the caller sets the depth. onClose gets the
    /// key when CloseDialog closes it.
    /// </summary>
    public GameObject OpenDialog(GameObject prefab, bool lift = true, float depthStep = 8, string key = null, Action<string> onClose = null)
    {
        GameObject go = NGUITools.AddChild(gameObject, prefab);
        go.SetActive(true);
        Push(go, lift, depthStep, key, onClose);
        return go;
    }

    /// <summary>
    /// A spinner that closes itself after seconds and then calls onTimeout with key, unless it
    /// was closed before.
    /// </summary>
    public void OpenLoading(float seconds, string key = null, Action<string> onTimeout = null)
    {
        GameObject go = Add<UIPanel>(gameObject, "Loading").gameObject;
        Add<UISprite>(go, "Spinner");
        StartCoroutine(Timeout(Push(go, true, 8, key, null), seconds, onTimeout));
    }

    IEnumerator Timeout(Dialog dialog, float seconds, Action<string> onTimeout)
    {
        yield return new WaitForSeconds(seconds);
        if (dialogQueue.Contains(dialog))
        {
            Close(dialog, false);
            if (onTimeout != null)
                onTimeout(dialog.key);
        }
    }

    /// <summary>
    /// close: a button closes the box before its action runs. cancelType: cancel is a "×" in the
    /// corner instead of a text button beside OK.
    /// </summary>
    public void OpenCommonBox(string msg, Action cancel = null, Action ok = null, string cancelText = null, string okText = null,
        bool close = true, bool cancelType = false, string key = null)
    {
        GameObject go = Add<UIPanel>(gameObject, "CommonBox").gameObject;
        Label(go, "Message", msg, 0, 60);
        Dialog dialog = Push(go, true, 8, key, null);
        Button(go, "BtnOk", okText ?? "确定", cancelType ? 0 : 120, -100, () => Press(dialog, close, ok));
        if (cancelType)
            Button(go, "BtnCancel", "×", 260, 160, () => Press(dialog, close, cancel));
        else
            Button(go, "BtnCancel", cancelText ?? "取消", -120, -100, () => Press(dialog, close, cancel));
    }

    /// <summary>
    /// ok gets the input and closes the box itself once it accepts it; with closeOnCancel cancel
    /// closes the box.
    /// </summary>
    public void PopupInputBox(string title, string hint, string note, string cancelText, string okText,
        Action cancel, Action<string> ok, bool closeOnCancel)
    {
        GameObject go = Add<UIPanel>(gameObject, "InputBox").gameObject;
        Label(go, "Title", title, 0, 160);
        Label(go, "Hint", hint, 0, 90);
        UILabel inputLabel = Label(go, "Input", "", 0, 40);
        UIInput input = inputLabel.gameObject.AddComponent<UIInput>();
        input.label = inputLabel;
        NGUITools.AddWidgetCollider(input.gameObject);
        Label(go, "Note", note, 0, -30);
        Dialog dialog = Push(go, true, 8, null, null);
        Button(go, "BtnOk", okText, 120, -130, () => ok(input.value));
        Button(go, "BtnCancel", cancelText, -120, -130, () => Press(dialog, closeOnCancel, cancel));
    }

    /// <summary>
    /// A message that fades out over seconds and destroys itself; position 1 shows it high up,
    /// above the keyboard, 0 in the middle.
    /// </summary>
    public void PopupFadeOutMessage(string msg, int position = 0, float seconds = 2f)
    {
        UIPanel panel = Add<UIPanel>(gameObject, "FadeOutMessage");
        panel.depth = TopDepth() + 8;
        Label(panel.gameObject, "Label", msg, 0, position == 1 ? 400 : 0);
        TweenAlpha.Begin(panel.gameObject, seconds, 0f);
        Destroy(panel.gameObject, seconds);
    }

    /// <summary>
    /// Closes the newest dialog; with fade it fades out before it goes, over its PageAnimation's
    /// InOutTime when it has one.
    /// </summary>
    public void CloseDialog(bool fade = true)
    {
        CloseDialog(null, fade);
    }

    /// <summary>
    /// Closes the newest dialog opened with key, or the newest one when key is null.
    /// </summary>
    public void CloseDialog(string key, bool fade)
    {
        Dialog dialog = dialogQueue.FindLast(d => key == null || d.key == key);
        if (dialog != null)
            Close(dialog, fade);
    }

    public int QueueCount()
    {
        return dialogQueue.Count;
    }

    /// <summary>
    /// Registers a back action under id with AndroidBack; without evt the back key closes the
    /// dialog opened with key, or the newest one.
    /// </summary>
    public void SetAndroidBack(string id, string key, Action<object[]> evt, params object[] objs)
    {
        Manager<AndroidBack>.Instance.AddBackEvt(id, evt ?? (o => CloseDialog(key, true)), objs);
    }

    /// <summary>
    /// Removes the back action id (the newest when null) and closes the dialog opened with key
    /// when one is given.
    /// </summary>
    public void RemoveBackEvt(string id = null, string key = null)
    {
        Manager<AndroidBack>.Instance.RemoveBackEvt(id);
        if (key != null)
            CloseDialog(key, false);
    }

    Dialog Push(GameObject go, bool lift, float depthStep, string key, Action<string> onClose)
    {
        UIPanel panel = go.GetComponent<UIPanel>();
        if (lift && panel != null)
        {
            int delta = TopDepth() + (int)depthStep - panel.depth;
            foreach (UIPanel p in go.GetComponentsInChildren<UIPanel>(true))
                p.depth += delta;
        }
        Dialog dialog = new Dialog { go = go, key = key, onClose = onClose };
        dialogQueue.Add(dialog);
        return dialog;
    }

    int TopDepth()
    {
        for (int i = dialogQueue.Count - 1; i >= 0; i--)
        {
            UIPanel panel = dialogQueue[i].go.GetComponent<UIPanel>();
            if (panel != null)
                return panel.depth;
        }
        return 0;
    }

    void Close(Dialog dialog, bool fade)
    {
        dialogQueue.Remove(dialog);
        if (fade)
        {
            PageAnimation page = dialog.go.GetComponent<PageAnimation>();
            float seconds = page != null ? page.InOutTime : 0.2f;
            TweenAlpha.Begin(dialog.go, seconds, 0f);
            Destroy(dialog.go, seconds);
        }
        else
        {
            Destroy(dialog.go);
        }
        if (dialog.onClose != null)
            dialog.onClose(dialog.key);
    }

    void Press(Dialog dialog, bool close, Action action)
    {
        if (close)
            Close(dialog, false);
        if (action != null)
            action();
    }

    static T Add<T>(GameObject parent, string name) where T : Component
    {
        GameObject go = new GameObject(name);
        go.layer = parent.layer;
        go.transform.SetParent(parent.transform, false);
        return go.AddComponent<T>();
    }

    static UILabel Label(GameObject parent, string name, string text, float x, float y)
    {
        UILabel label = Add<UILabel>(parent, name);
        label.text = text;
        label.transform.localPosition = new Vector3(x, y, 0);
        return label;
    }

    static void Button(GameObject parent, string name, string text, float x, float y, Action click)
    {
        UISprite sprite = Add<UISprite>(parent, name);
        sprite.transform.localPosition = new Vector3(x, y, 0);
        sprite.gameObject.AddComponent<UIButton>();
        sprite.gameObject.AddComponent<Click>().action = click;
        Label(sprite.gameObject, "Label", text, 0, 0);
        NGUITools.AddWidgetCollider(sprite.gameObject);
    }
}
