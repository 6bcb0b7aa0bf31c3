// Stand-in for NGUI's SpringPanel: moves a panel towards a target, enabled while it moves.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
    Vector3 target;
    float strength = 10f;

    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        var sp = go.GetComponent<SpringPanel>() ?? go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        sp.enabled = true;
        return sp;
    }

    void Update()
    {
        var before = transform.localPosition;
        var after = NGUIMath.SpringLerp(before, target, strength, RealTime.deltaTime);
        bool done = (after - target).sqrMagnitude < 0.01f;
        if (done) after = target;
        var panel = GetComponent<UIPanel>();
        if (panel != null) panel.clipOffset -= new Vector2(after.x - before.x, after.y - before.y);
        transform.localPosition = after;
        // No onFinished callback exists here, unlike NGUI's SpringPanel, which calls one on
        // arrival.
        if (done) enabled = false;
    }
}
