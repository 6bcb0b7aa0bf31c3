// Stand-in for NGUI's UIScrollView: drags move it vertically; pulled below its rest position it springs back.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    Vector3 mRest;

    void Start() { mRest = transform.localPosition; }

    void MoveRelative(Vector3 offset)
    {
        transform.localPosition += offset;
        var panel = GetComponent<UIPanel>();
        if (panel != null) panel.clipOffset -= new Vector2(offset.x, offset.y);
    }

    public void Scroll(float delta) { MoveRelative(new Vector3(0, delta * 0.25f, 0)); }

    void OnDrag(Vector2 delta)
    {
        if (enabled) MoveRelative(new Vector3(0, delta.y, 0));
    }

    void OnDragEnd()
    {
        if (enabled && transform.localPosition.y < mRest.y) SpringPanel.Begin(gameObject, mRest, 13f);
    }
}
