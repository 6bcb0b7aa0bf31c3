/*
 * Moves the object toward one of two fixed world points while A or S is held, one capped step per
 * frame.
 */
using UnityEngine;

public class BabyMove : MonoBehaviour
{

    /// <summary>
    /// Maximum distance per step; it is not scaled by Time.deltaTime, so movement speed depends on
    /// frame rate.
    /// </summary>
    float time = 0.003f;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKey(KeyCode.A))
        {
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(0.452f, 0.903f, 2.731f), time);
        }
        if (Input.GetKey(KeyCode.S))
        {
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(-1.5635f, 0.903f, 2.731f), time);
        }
    }
    void OnClick()
    {
        // Each call moves only one step of at most time units toward the A-key point, not the
        // whole way.
        transform.position = Vector3.MoveTowards(transform.position, new Vector3(0.452f, 0.903f, 2.731f), time);
        print("122333");
    }
}
