/*
 * Spins the attached object every frame at per-axis rates taken from x, y and z.
 */
using UnityEngine;

public class FamilyRotate : MonoBehaviour
{
    private Transform myTransform;
    public float x;
    public float y;
    public float z;

    private void Start()
    {
        myTransform = this.transform;
    }

    private void Update()
    {
        // Multiplying by deltaTime makes x, y and z degrees per second, regardless of frame rate.
        myTransform.Rotate(new Vector3(x, y, z) * Time.deltaTime);
    }
}
