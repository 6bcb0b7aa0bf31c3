/*
 * Scrolls a label from right to left across a clipped panel. Start caches the panel's clip region
 * and places the label; Init sets new text and works out the bounds again. Update moves the label
 * left by speed every fifth frame and jumps it back to the right once it has passed the left
 * bound.
 */
using UnityEngine;

public class ScrollingDisplayComponent : MonoBehaviour
{

    private Vector4 view = Vector4.zero;
    public UILabel contentLabel;
    public UIPanel targetView;
    private float Max;
    private float Min;
    public float speed = 2.0f;
    // Use this for initialization
    void Start()
    {
        // Init reads this cached region, so a call to Init before Start would use a zero width.
        view = targetView.finalClipRegion;
        Init(null);
    }


    public void Init(string content)
    {
        if (content != null)
        {
            contentLabel.text = content;
        }
        // Half the view plus half the label plus 5 puts the label just outside the view: a 400
        // view and a 600 label give 505, so it scrolls from 505 to -505.
        Max = view.z / 2 + contentLabel.localSize.x / 2 +5;
        Min = -Max;
        contentLabel.transform.localPosition = new Vector3(Max, contentLabel.transform.localPosition.y, contentLabel.transform.localPosition.z);
    }



    void Update()
    {
        // Moves once every five frames, so scroll speed depends on frame rate.
        if (Time.frameCount % 5 == 0)
        {
            float value = contentLabel.transform.localPosition.x - speed;
            if (value < Min)
            {
                contentLabel.transform.localPosition = new Vector3(Max, contentLabel.transform.localPosition.y, contentLabel.transform.localPosition.z);
            }
            else
            {
                contentLabel.transform.localPosition = new Vector3(value, contentLabel.transform.localPosition.y, contentLabel.transform.localPosition.z);
            }
        }
    }



}
