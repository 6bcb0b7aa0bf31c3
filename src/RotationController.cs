using UnityEngine;

public class RotationController : MonoBehaviour {
	
	private Transform tr;

	public float speedX = 20;
	public float speedY = 30;
	public float speedZ = 40;

	// Use this for initialization
	void Awake () 
	{
		tr = GetComponent<Transform>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Speeds are degrees per second. At 60 fps, speedY 30 turns 0.5 degrees per frame.
		tr.Rotate(speedX * Time.deltaTime, speedY * Time.deltaTime, speedZ * Time.deltaTime);
	}
}
