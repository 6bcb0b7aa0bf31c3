using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Root of the managers. On Awake it deserializes every ManagerBase under it, inactive ones too,
/// so each Manager&lt;T&gt;.Instance is set before any manager starts, and keeps them across level loads.
/// Type delegates fire when the object of that name is created, or at once when it already is.
/// </summary>
public class Universe : MonoBehaviour
{
    public delegate void OnTypeDelegate(string type);

    private static readonly HashSet<string> created = new HashSet<string>();
    private static readonly Dictionary<string, OnTypeDelegate> typeDelegates = new Dictionary<string, OnTypeDelegate>();

    private static Universe current;

    /// <summary>The registries are static: they are dropped once the Universe they served is gone (a new launch).</summary>
    private static void Drop()
    {
        if (!ReferenceEquals(current, null) && !current)
        {
            current = null;
            created.Clear();
            typeDelegates.Clear();
        }
    }

    void Awake()
    {
        Drop();
        current = this;
        DontDestroyOnLoad(gameObject);
        foreach (ManagerBase manager in GetComponentsInChildren<ManagerBase>(true))
        {
            manager.Deserialize();
        }
    }

    public static void SetCreateComplete(string type)
    {
        created.Add(type);
        OnTypeDelegate d;
        if (typeDelegates.TryGetValue(type, out d))
        {
            d(type);
        }
    }

    public static void SetTypeDelegate(string type, OnTypeDelegate d)
    {
        Drop();
        typeDelegates[type] = d;
        if (created.Contains(type))
        {
            d(type);
        }
    }
}
