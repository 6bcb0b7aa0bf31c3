/*
 * Waits flashingDelay seconds from Start, then makes the highlight flash between the two colors at
 * flashingFrequency. The base class still handles its keys every frame.
 */
using UnityEngine;
using System.Collections;

public class FlashingController : HighlightingController {

	public Color flashingStartColor = Color.blue;
	public Color flashingEndColor = Color.cyan;
	public float flashingDelay = 2.5f;
	public float flashingFrequency = 2f;

	// Use this for initialization
	void Start () {
		// ho was already set by the base Awake, which runs before Start.
		StartCoroutine(DelayFlashing());;
	}

	protected IEnumerator DelayFlashing()
	{
		yield return new WaitForSeconds(flashingDelay);
		ho.FlashingOn(flashingStartColor, flashingEndColor, flashingFrequency);
	}
}
