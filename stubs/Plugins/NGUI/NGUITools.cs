// Stand-in for NGUI's NGUITools.
using UnityEngine;

public static class NGUITools
{
    // A copy of prefab placed at the origin of parent, on parent's layer.
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        var go = Object.Instantiate(prefab);
        var t = go.transform;
        t.parent = parent.transform;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        go.layer = parent.layer;
        return go;
    }

    // A BoxCollider on go covering the widgets of go and its children, in go's space.
    public static BoxCollider AddWidgetCollider(GameObject go)
    {
        var box = go.GetComponent<BoxCollider>() ?? go.AddComponent<BoxCollider>();
        Vector3 min = Vector3.zero, max = Vector3.zero;
        bool any = false;
        foreach (var w in go.GetComponentsInChildren<UIWidget>())
            foreach (var c in new[] { new Vector3(-w.width / 2f, -w.height / 2f), new Vector3(w.width / 2f, w.height / 2f) })
            {
                var p = go.transform.InverseTransformPoint(w.transform.TransformPoint(c));
                min = any ? Vector3.Min(min, p) : p;
                max = any ? Vector3.Max(max, p) : p;
                any = true;
            }
        box.center = (min + max) / 2f;
        box.size = max - min;
        return box;
    }
}
