/*
 * Moves the object back and forth around its Awake position along the chosen axes. Each enabled
 * axis is offset by its amplitude times sin(counter); disabled axes stay at their starting value.
 */
using UnityEngine;

public class WallMovementController : MonoBehaviour {
	
	public Vector3 amplitude = Vector3.one;
	public bool moveX = false, moveY = false, moveZ = false;
	
	private Transform tr;
	private float counter; 
	private Vector3 initialOffsets;
	
	// Use this for initialization
	void Awake () 
	{
		tr = GetComponent<Transform>();
		initialOffsets = tr.position;
		counter = 0;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// At 1.2 radians per second, one full swing takes 2π/1.2 ≈ 5.24 seconds.
		counter += Time.deltaTime * 1.2f;
		Vector3 current = new Vector3(
			moveX ? initialOffsets.x + amplitude.x * Mathf.Sin(counter) : initialOffsets.x, 
			moveY ? initialOffsets.y + amplitude.y * Mathf.Sin(counter) : initialOffsets.y, 
			moveZ ? initialOffsets.z + amplitude.z * Mathf.Sin(counter) : initialOffsets.z);
		// The whole position is set every frame, so any other movement of this transform is
		// overwritten.
		tr.position = current;
	}
}
