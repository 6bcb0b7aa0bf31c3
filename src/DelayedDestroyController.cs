/*
 * Destroys its own GameObject destroyDelay seconds after Start, timed by a coroutine.
 */
using UnityEngine;
using System.Collections;

public class DelayedDestroyController : MonoBehaviour {

	public float destroyDelay = 2.5f;
	
	// Use this for initialization
	void Start () {
		StartCoroutine(DelayedDestroy());
	}
	
	protected IEnumerator DelayedDestroy()
	{
		yield return new WaitForSeconds(destroyDelay);
		Destroy(gameObject);
	}
}
