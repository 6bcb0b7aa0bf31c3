/*
 * Start switches on constant highlighting, sets the flash frequency, turns flashing on or off from
 * FlashFlag, then applies HighlightColor through SetColor.
 */
using UnityEngine;

public class SpectrumController : HighlightingController {

	private float counter = 0;
	public float speed = 200f; // rotation speed >=0
	private readonly int period = 1530; // speed cycle length
	private Color hightLighting = Color.white;

	public bool FlashFlag = true;

	public float FlashSpeed = 2f;
	public Color HighlightColor = Color.white;

	// Use this for initialization
	void Start () 
	{
		// This uses the field's initial white; SetColor below changes only the flashing colors and
		// the stored field, not the constant highlight.
		ho.ConstantOnImmediate(hightLighting);
		ho.flashingFreq = FlashSpeed;
		if (FlashFlag) {
			ho.FlashingOn();
		}else {
			ho.FlashingOff();
		}
		SetColor (HighlightColor);
	}

	public void SetColor(Color curColor)
	{
		hightLighting = curColor;
		// The same RGB goes from alpha 0 to alpha 1, so the flash fades the color in and out.
		ho.flashingColorMin = new Color(curColor.r, curColor.g, curColor.b, 0f);
		ho.flashingColorMax = new Color(curColor.r, curColor.g, curColor.b, 1f);

	}
}
