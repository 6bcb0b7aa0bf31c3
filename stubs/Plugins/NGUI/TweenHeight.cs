// Stand-in for NGUI's TweenHeight: tweens the height of the UIWidget on the object.
using UnityEngine;

public class TweenHeight : UITweener
{
    public int from = 100;
    public int to = 100;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        var w = GetComponent<UIWidget>();
        if (w != null) w.height = Mathf.RoundToInt(from + (to - from) * factor);
    }
}
