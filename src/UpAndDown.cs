/*
 * Bobs an object up and down around its starting height. Each frame it moves 0.1 × Speed units per
 * second in the current direction, and it turns once above oriY + UpOffset or below oriY +
 * DownOffset.
 */
using UnityEngine;

public class UpAndDown : MonoBehaviour
{
    private float maxy;
    private float miny;
    private bool xiangshang;
    private bool xiangxia;
    private float oriY;

    public float Speed = 1.5f;
    public float UpOffset = 0.25f;
    public float DownOffset = -0.25f;

    void Start()
    {
        oriY = transform.position.y;

        xiangshang = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (xiangshang)
        {
            maxy = transform.position.y;

            // Example: Speed 1.5 gives 0.15 units per second, so rising 0.25 above the start takes
            // about 1.7 seconds.
            maxy += 0.1f * Time.deltaTime * Speed;

            transform.position = new Vector3(transform.position.x, maxy, transform.position.z);

            if (transform.position.y > oriY + UpOffset)
            {
                xiangshang = false;
                xiangxia = true;
            }
        }

        // Both blocks run in the same frame, so on the frame the top is passed the object also
        // takes its first step down.
        if (xiangxia)
        {
            miny = transform.position.y;

            miny -= 0.1f * Time.deltaTime * Speed;
            transform.position = new Vector3(transform.position.x, miny, transform.position.z);

            if (transform.position.y < oriY + DownOffset)
            {
                xiangxia = false;
                xiangshang = true;
            }
        }
    }
}
