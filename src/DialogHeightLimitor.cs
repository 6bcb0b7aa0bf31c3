/*
 * Caps this RectTransform's height at MaxHeight every frame, leaving width and smaller heights
 * unchanged.
 */
using UnityEngine;

public class DialogHeightLimitor : MonoBehaviour
{
    public float MaxHeight=450;

    void Update()
    {
        //防止面板因为输入过多内容而不断变高
        Vector2 vect = gameObject.GetComponent<RectTransform>().sizeDelta;
        if (vect.y > MaxHeight)
        {
            vect.y = MaxHeight;
            gameObject.GetComponent<RectTransform>().sizeDelta = vect;
        }
    }
}
