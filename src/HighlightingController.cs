/*
 * Base for highlighting controllers: Awake caches the required HighlightableObject, and each frame
 * maps keys to highlight switches before calling the AfterUpdate hook.
 */
using UnityEngine;

[RequireComponent(typeof (HighlightableObject))]
public class HighlightingController : MonoBehaviour {

	protected HighlightableObject ho;
	
	void Awake () 
	{
		ho = gameObject.GetComponent<HighlightableObject>();
	}

	void Update () 
	{
		// Tab wins over Q in the same frame; Z is checked on its own.
		if (Input.GetKeyDown(KeyCode.Tab))
			ho.ConstantSwitch();
		else if (Input.GetKeyDown(KeyCode.Q))
			ho.ConstantSwitchImmediate();

		if (Input.GetKeyDown(KeyCode.Z))
			ho.Off();

		AfterUpdate();
	}

	protected virtual void AfterUpdate()
	{
	}
}
