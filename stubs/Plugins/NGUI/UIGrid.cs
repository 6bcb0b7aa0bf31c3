// Stand-in for NGUI's UIGrid: lays its children out in cells from the top left, inactive ones keeping their cell.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal, Vertical }

    public Arrangement arrangement = Arrangement.Horizontal;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public int maxPerLine;
    public bool repositionNow;

    void Start() { Reposition(); }

    void Update()
    {
        if (!repositionNow) return;
        repositionNow = false;
        Reposition();
    }

    public List<Transform> GetChildList()
    {
        var list = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++) list.Add(transform.GetChild(i));
        return list;
    }

    public Transform GetChild(int index) { return GetChildList()[index]; }

    public void AddChild(Transform t)
    {
        t.parent = transform;
        Reposition();
    }

    public bool RemoveChild(Transform t)
    {
        if (t.parent != transform) return false;
        t.parent = null;
        Reposition();
        return true;
    }

    public void Reposition()
    {
        var list = GetChildList();
        for (int i = 0; i < list.Count; i++)
        {
            // Children take cells in hierarchy order here; NGUI's UIGrid can sort them first and
            // can skip inactive ones.
            int line = maxPerLine > 0 ? i / maxPerLine : 0, cell = maxPerLine > 0 ? i % maxPerLine : i;
            if (arrangement == Arrangement.Vertical) { int s = line; line = cell; cell = s; }
            list[i].localPosition = new Vector3(cell * cellWidth, -line * cellHeight, list[i].localPosition.z);
        }
    }
}
