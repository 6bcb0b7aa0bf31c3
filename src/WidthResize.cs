/*
 * Stretches the sprite horizontally to fill the main orthographic camera's view width, leaving y
 * scale at 1.
 */
using UnityEngine;

public class WidthResize : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

        ResizeWidth();
    }

    void ResizeWidth()
    {
        SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
        if (spriteRenderer == null)
        {
            return;
        }

        transform.localScale = new Vector3(1, 1, 1);

        float width = spriteRenderer.sprite.bounds.size.x;

        float cameraHeight = Camera.main.orthographicSize * 2;
        // Size 5 on a 1080x1920 portrait screen gives height 10 and width 5.625, so a sprite 2.5
        // wide gets x scale 2.25.
        float cameraWidth = cameraHeight / Screen.height * Screen.width;

        var scale = transform.localScale;
        scale.x = cameraWidth / width;
        transform.localScale = scale;
    }
}
