// Stand-in for iTween's path component: a named list of nodes that iTweenPath.GetPath returns.
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
    public string pathName = "";
    public List<Vector3> nodes = new List<Vector3>();

    // The nodes of the active path with that name, or null.
    public static Vector3[] GetPath(string requestedName)
    {
        foreach (var p in FindObjectsOfType<iTweenPath>())
            if (p.pathName == requestedName) return p.nodes.ToArray();
        return null;
    }
}
