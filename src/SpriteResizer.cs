/*
 * Stretches the sprite in both directions to fill the main orthographic camera's view, once at
 * start. It does nothing without a SpriteRenderer.
 */
using UnityEngine;

public class SpriteResizer : MonoBehaviour
    {
        // Use this for initialization
        void Start()
        {

            Resize();
        }

        // Update is called once per frame
        void Update()
        {
           
        }

        void Resize()
        {
            SpriteRenderer _spriteRenderer = GetComponent<SpriteRenderer>();
            if (_spriteRenderer == null)
            {
                return;
            }

            transform.localScale = new Vector3(1, 1, 1);

            float width = _spriteRenderer.sprite.bounds.size.x;
            float height = _spriteRenderer.sprite.bounds.size.y;

            float worldScreenHeight = Camera.main.orthographicSize * 2;
            // View width is view height times aspect. Size 5 on a 1920x1080 screen gives 10 by
            // about 17.78, so a 4x2 sprite gets scale about (4.44, 5).
            float worldScreenWidth = worldScreenHeight / Screen.height * Screen.width;

            var scale = transform.localScale;
            scale.x = worldScreenWidth / width;
            transform.localScale = scale;

            var size = transform.localScale;
            size.y = worldScreenHeight / height;
            transform.localScale = size;
        }

    }
