/*
 * Adds a HighlightableObject on wake and marks it as an occluder.
 */
using UnityEngine;

public class StaticOccluderController : MonoBehaviour {

	void Awake()
	{
		HighlightableObject ho = gameObject.AddComponent<HighlightableObject>();
		ho.OccluderOn();
	}
}
