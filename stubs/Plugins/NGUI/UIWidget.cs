// Stand-in for NGUI's UIWidget: a centred rectangle with colour and size.
using UnityEngine;

public class UIWidget : UIRect
{
    public Color color = Color.white;
    protected int mWidth = 100, mHeight = 100;

    public override float alpha { get { return color.a; } set { color.a = value; } }

    public virtual int width { get { return mWidth; } set { mWidth = value; } }

    public virtual int height { get { return mHeight; } set { mHeight = value; } }

    // Visible when active, enabled, not transparent and inside the clip region of its panel.
    public bool isVisible
    {
        get
        {
            var panel = GetComponentInParent<UIPanel>();
            return enabled && gameObject.activeInHierarchy && alpha > 0.001f && (panel == null || panel.alpha > 0.001f && panel.IsVisible(this));
        }
    }
}
