// Stand-in for the iTween plug-in: MoveTo/RotateTo/FadeTo as a component that eases its object over time.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeOutQuad }

    string kind;
    List<Vector3> points;
    Quaternion fromRotation, toRotation;
    float fromAlpha, toAlpha, duration, elapsed;
    EaseType ease;

    public static Hashtable Hash(params object[] args)
    {
        var h = new Hashtable();
        for (int i = 0; i < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    // Moves from the current position through "path" (Vector3[]) or to "position", over "time" or at "speed".
    public static void MoveTo(GameObject target, Hashtable args)
    {
        var t = Add(target, "move", args);
        t.points = new List<Vector3> { target.transform.position };
        // Points are joined by straight segments here, whereas iTween runs a curved spline through
        // a path.
        t.points.AddRange(args["path"] as Vector3[] ?? new[] { (Vector3)args["position"] });
        if (args.Contains("speed")) t.duration = t.Length() / Num(args["speed"]);
    }

    // Turns to the euler angles "rotation".
    public static void RotateTo(GameObject target, Hashtable args)
    {
        var t = Add(target, "rotate", args);
        t.fromRotation = target.transform.rotation;
        t.toRotation = Quaternion.Euler((Vector3)args["rotation"]);
    }

    // Fades the renderers' material alpha to "alpha".
    public static void FadeTo(GameObject target, Hashtable args)
    {
        var t = Add(target, "fade", args);
        var r = target.GetComponentInChildren<Renderer>();
        t.fromAlpha = r ? r.material.color.a : 1f;
        t.toAlpha = Num(args["alpha"]);
    }

    static float Num(object o) { return System.Convert.ToSingle(o); }

    // A new tween replaces a running one of the same kind on the object.
    static iTween Add(GameObject target, string kind, Hashtable args)
    {
        foreach (var old in target.GetComponents<iTween>())
            if (old.kind == kind)
            {
                old.enabled = false;
                Destroy(old);
            }
        var t = target.AddComponent<iTween>();
        t.kind = kind;
        // Only time, easetype and each method's own keys are read; iTween's delay, looptype and
        // oncomplete keys have no effect here.
        t.duration = args.Contains("time") ? Num(args["time"]) : 1f;
        t.ease = args.Contains("easetype") ? (EaseType)args["easetype"] : EaseType.linear;
        return t;
    }

    float Length()
    {
        float l = 0;
        for (int i = 1; i < points.Count; i++) l += Vector3.Distance(points[i - 1], points[i]);
        return l;
    }

    Vector3 Along(float f)
    {
        float d = f * Length();
        for (int i = 1; i < points.Count; i++)
        {
            float s = Vector3.Distance(points[i - 1], points[i]);
            if (d <= s && s > 0) return Vector3.Lerp(points[i - 1], points[i], d / s);
            d -= s;
        }
        return points[points.Count - 1];
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float p = duration > 0 ? Mathf.Clamp01(elapsed / duration) : 1f;
        float e = ease == EaseType.linear ? p : p * (2f - p);
        if (kind == "move") transform.position = Along(e);
        else if (kind == "rotate") transform.rotation = Quaternion.Slerp(fromRotation, toRotation, e);
        else
            foreach (var r in GetComponentsInChildren<Renderer>())
            {
                var c = r.material.color;
                c.a = Mathf.Lerp(fromAlpha, toAlpha, e);
                r.material.color = c;
            }
        if (p >= 1f) Destroy(this);
    }
}
