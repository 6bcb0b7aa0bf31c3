/*
 * Stretches the sprite vertically to fill the main orthographic camera's view while keeping width
 * at scale 1. It runs once at start and does nothing without a SpriteRenderer.
 */
using UnityEngine;

public class HeightResize : MonoBehaviour
{

    void Start()
    {
        ResizeHeight();
    }

    void ResizeHeight()
    {
        SpriteRenderer _spriteRenderer = GetComponent<SpriteRenderer>();
        if (_spriteRenderer == null)
        {
            return;
        }

        transform.localScale = new Vector3(1, 1, 1);

        float height = _spriteRenderer.sprite.bounds.size.y;

        float cameraHeight = Camera.main.orthographicSize * 2;

        var scale = transform.localScale;
        // Orthographic size 5 gives a 10-unit view, so a 2-unit-tall sprite gets y scale 5.
        scale.y = cameraHeight / height;

        transform.localScale = scale;
    }
}
