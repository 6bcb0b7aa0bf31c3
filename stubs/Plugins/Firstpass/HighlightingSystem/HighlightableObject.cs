// Stand-in for HighlightingSystem's HighlightableObject: keeps the highlight state the calls set.
using UnityEngine;

public class HighlightableObject : MonoBehaviour
{
    public bool constant, flashing, occluder;
    public Color constantColor;
    public float flashingFreq = 2f;
    public Color flashingColorMin, flashingColorMax;

    public void ConstantSwitch() { constant = !constant; }

    public void ConstantSwitchImmediate() { constant = !constant; }

    public void ConstantOnImmediate(Color color)
    {
        constantColor = color;
        constant = true;
    }

    public void Off()
    {
        constant = false;
        flashing = false;
    }

    public void FlashingOn() { flashing = true; }

    public void FlashingOn(Color min, Color max, float freq)
    {
        flashingColorMin = min;
        flashingColorMax = max;
        flashingFreq = freq;
        flashing = true;
    }

    public void FlashingOff() { flashing = false; }

    public void OccluderOn() { occluder = true; }

    public void OccluderSwitch() { occluder = !occluder; }
}
