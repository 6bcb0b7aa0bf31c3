/*
 * Drifts a cloud left at a random speed between 0 and 3 units per second. Past x = -15 it asks the
 * "Env" object for a replacement and destroys itself, so the cloud count stays steady.
 */
using UnityEngine;

public class CloudScript : MonoBehaviour {

    private float velocityValue;
    
    // Use this for initialization
	void Start () {

        velocityValue = Random.Range(-3f, 0f);
	}
	
	void FixedUpdate () {

        GetComponent<Rigidbody2D>().velocity = new Vector3(velocityValue, 0, 0);

        if (transform.localPosition.x <= -15f)
        {
            GameObject.Find("Env").GetComponent<EnvironmentScript>().CreateClouds();
            Destroy(gameObject);
        }

	}
}
