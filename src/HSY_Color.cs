using UnityEngine;

/// <summary>
/// Tints a lottery result row; rows alternate between two colours by index.
/// </summary>
public class HSY_Color : MonoBehaviour
{
    private static readonly Color[] colors = { new Color32(255, 236, 246, 255), new Color32(236, 228, 255, 255) };

    public void SetColor(int index)
    {
        GetComponent<UIWidget>().color = colors[index % colors.Length];
    }
}
