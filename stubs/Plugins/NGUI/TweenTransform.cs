// Stand-in for NGUI's TweenTransform: tweens position, rotation and scale between two transforms.
using UnityEngine;

public class TweenTransform : UITweener
{
    public Transform from;
    public Transform to;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        if (from == null || to == null) return;
        transform.position = from.position + (to.position - from.position) * factor;
        transform.rotation = Quaternion.Slerp(from.rotation, to.rotation, factor);
        transform.localScale = from.localScale + (to.localScale - from.localScale) * factor;
    }
}
