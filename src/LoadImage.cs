using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Downloads images with WWW and puts them on UITextures. One instance, on its own object kept
/// across level loads.
/// </summary>
public class LoadImage : MonoBehaviour
{
    private static LoadImage instance;

    private readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

    public static LoadImage CreateSingleton()
    {
        if (instance == null)
        {
            GameObject go = new GameObject("LoadImage");
            DontDestroyOnLoad(go);
            instance = go.AddComponent<LoadImage>();
        }
        return instance;
    }

    /// <summary>
    /// A null or empty url leaves the texture as it is. With cache the image is kept by url and
    /// not downloaded again.
    /// </summary>
    public void SetAsyncImage(string url, UITexture texture, bool cache = true)
    {
        if (!string.IsNullOrEmpty(url))
            StartCoroutine(Download(url, texture, cache));
    }

    IEnumerator Download(string url, UITexture texture, bool cache)
    {
        Texture tex;
        if (!textures.TryGetValue(url, out tex))
        {
            WWW www = new WWW(url);
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.LogError(www.error);
                yield break;
            }
            tex = www.texture;
            if (cache)
                textures[url] = tex;
        }
        // Rows and bubbles may be gone by the time the image arrives.
        if (texture != null)
            texture.mainTexture = tex;
    }
}
