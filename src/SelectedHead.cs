using UnityEngine;

/// <summary>
/// One thumbnail in the photo album.
/// </summary>
public class SelectedHead : MonoBehaviour
{
    public void InitInfo(byte[] thumbnail, int width, int height)
    {
        Texture2D tex = new Texture2D(width, height);
        tex.LoadImage(thumbnail);
        GetComponentInChildren<UITexture>(true).mainTexture = tex; // rows out of view are switched off
    }
}
