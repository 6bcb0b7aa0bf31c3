// Stand-in for NGUI's UISprite.
using UnityEngine;

public class UISprite : UIWidget
{
    /// <summary>
    /// Only stored; NGUI's UISprite looks the name up in its atlas.
    /// </summary>
    public string spriteName;
    float mFill = 1f;

    public float fillAmount { get { return mFill; } set { mFill = Mathf.Clamp01(value); } }
}
