/*
 * Adds an on-screen button, placed 220 pixels left of the right screen edge, that toggles occluder
 * mode on top of the base key handling.
 */
using UnityEngine;

[RequireComponent (typeof(HighlightableObject))]
public class OccluderController : HighlightingController {

	private int ox = -220;
	private int oy = 20;

	void OnGUI () 
	{
		float posx = Screen.width + ox;
		GUI.Label(new Rect(posx, oy, 500, 100), "Occluder (moving wall) controls:");
		if (GUI.Button(new Rect(posx, oy + 30, 200, 30), "Toggle Occluder"))
			ho.OccluderSwitch();
	}
}
