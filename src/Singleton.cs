using UnityEngine;

/// <summary>
/// A component whose last awakened instance is kept in MInstance.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    protected static T MInstance;

    public static T Instance
    {
        get { return MInstance; }
    }

    void Awake()
    {
        MInstance = this as T;
    }
}
