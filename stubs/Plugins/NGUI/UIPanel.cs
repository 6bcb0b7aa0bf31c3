// Stand-in for NGUI's UIPanel: depth, alpha and a clip rectangle (centre x,y, size z,w) in its own space.
using UnityEngine;

public class UIPanel : UIRect
{
    public int depth;
    public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;
    public Vector4 baseClipRegion = new Vector4(0, 0, 300, 200);
    public Vector2 clipOffset;
    float mAlpha = 1f;

    public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }

    public Vector4 finalClipRegion
    {
        get { return new Vector4(baseClipRegion.x + clipOffset.x, baseClipRegion.y + clipOffset.y, baseClipRegion.z, baseClipRegion.w); }
    }

    public void SetRect(float x, float y, float width, float height)
    {
        baseClipRegion = new Vector4(x, y, width, height);
    }

    // Whether the widget lies in the clip region, active or not (callers switch rows on and off by it).
    public bool IsVisible(UIWidget w)
    {
        if (clipping == UIDrawCall.Clipping.None) return true;
        var r = finalClipRegion;
        var a = transform.InverseTransformPoint(w.transform.TransformPoint(new Vector3(-w.width / 2f, -w.height / 2f)));
        var b = transform.InverseTransformPoint(w.transform.TransformPoint(new Vector3(w.width / 2f, w.height / 2f)));
        return Mathf.Max(a.x, b.x) > r.x - r.z / 2 && Mathf.Min(a.x, b.x) < r.x + r.z / 2
            && Mathf.Max(a.y, b.y) > r.y - r.w / 2 && Mathf.Min(a.y, b.y) < r.y + r.w / 2;
    }
}

public static class UIDrawCall
{
    public enum Clipping { None, SoftClip }
}
