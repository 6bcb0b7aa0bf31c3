/*
 * Measures the combined world-space bounds of an object and its child renderers. CalculateVolume
 * measures with rotation temporarily zeroed, then adds a BoxCollider fitted to those bounds.
 * CalculateProjectedArea only logs the x and z extents. Both reset the shared static extremes
 * through Init first and leave their results in those fields.
 */
using UnityEngine;
public class ObjectUtils
{
    public static void CalculateVolume(GameObject target)
    {
        if (null == target)
        {
            return;
        }
        Init();
        // GetComponentsInChildren already includes the target, so its renderer may appear twice,
        // which does not change a min/max.
        Renderer[] childRs = target.GetComponentsInChildren<Renderer>();
        if (target.GetComponent<Renderer>() != null)
        {
            System.Array.Resize(ref childRs, childRs.Length + 1);
            childRs[childRs.Length - 1] = target.GetComponent<Renderer>();
        }

        //保存、并清空旋转角度
        Quaternion rotTemp = target.transform.rotation;
        // Renderer bounds are axis-aligned in world space, so measuring unrotated makes them
        // follow the object's own axes.
        target.transform.rotation = Quaternion.Euler(0, 0, 0);
        foreach (Renderer child in childRs)
        {
            Vector3 max = child.bounds.max;
            Vector3 min = child.bounds.min;
            xmax = Mathf.Max(xmax, max.x);
            ymax = Mathf.Max(ymax, max.y);
            zmax = Mathf.Max(zmax, max.z);
            xmin = Mathf.Min(xmin, min.x);
            ymin = Mathf.Min(ymin, min.y);
            zmin = Mathf.Min(zmin, min.z);

        }

        // Each call adds another collider.
        BoxCollider collider = target.AddComponent<BoxCollider>();
        //下面基本约等于target.transform.InverseTransformX(pointX);
        Vector3 scale = target.transform.localScale;
        // The world centre is offset from the position and then divided per axis by local scale. A
        // world centre 2 above the target with scale 2 gives a local centre y of 1.
        Vector3 center = new Vector3((xmax + xmin) * 0.5f, (ymax + ymin) * 0.5f, (zmax + zmin) * 0.5f) - target.transform.position;
        collider.center = new Vector3(center.x / scale.x, center.y / scale.y, center.z / scale.z);
        // An extent of 4 at scale 2 gives a collider size of 2.
        collider.size = new Vector3((xmax - xmin) / scale.x, (ymax - ymin) / scale.y, (zmax - zmin) / scale.z);

        //还原旋转角度
        target.transform.rotation = rotTemp;
    }
    /// <summary>
    /// The extremes start at opposite limits, so the first bounds always replace them; with no
    /// renderers they stay at these limits.
    /// </summary>
    public static float xmax = float.MinValue;
    public static float ymax = float.MinValue;
    public static float zmax = float.MinValue;
    public static float xmin = float.MaxValue;
    public static float ymin = float.MaxValue;
    public static float zmin = float.MaxValue;
    /// <summary>
    /// Ignores y and logs the footprint width along x and depth along z.
    /// </summary>
    public static void CalculateProjectedArea(GameObject target)
    {
        if (null == target)
        {
            return;
        }
        Init();
        Renderer[] childRs = target.GetComponentsInChildren<Renderer>();
        if (target.GetComponent<Renderer>() != null)
        {
            System.Array.Resize(ref childRs, childRs.Length + 1);
            childRs[childRs.Length - 1] = target.GetComponent<Renderer>();
        }

        foreach (Renderer child in childRs)
        {
            Vector3 max = child.bounds.max;
            Vector3 min = child.bounds.min;
            xmax = Mathf.Max(xmax, max.x);
            zmax = Mathf.Max(zmax, max.z);
            xmin = Mathf.Min(xmin, min.x);
            zmin = Mathf.Min(zmin, min.z);

        }
        Debug.Log(xmax - xmin);
        Debug.Log(zmax - zmin);
    }
    private static void Init()
    {
        xmax = float.MinValue;
        ymax = float.MinValue;
        zmax = float.MinValue;
        xmin = float.MaxValue;
        ymin = float.MaxValue;
        zmin = float.MaxValue;
    }
}
