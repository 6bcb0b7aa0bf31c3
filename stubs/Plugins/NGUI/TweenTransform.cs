// Stand-in for NGUI's TweenTransform: nothing sets its from and to transforms, so it moves nothing.
public class TweenTransform : UITweener
{
    protected override void OnUpdate(float factor, bool isFinished) { }
}
