// Stand-in for HighlightingSystem's HighlightableObject: keeps the flashing colours the calls set.
using UnityEngine;

public class HighlightableObject : MonoBehaviour
{
    public float flashingFreq = 2f;
    public Color flashingColorMin, flashingColorMax;

    /// <summary>
    /// Empty here, like the switches below; HighlightingSystem shows or hides the highlight.
    /// </summary>
    public void ConstantSwitch() { }

    public void ConstantSwitchImmediate() { }

    public void ConstantOnImmediate(Color color) { }

    public void Off() { }

    public void FlashingOn() { }

    public void FlashingOn(Color min, Color max, float freq)
    {
        flashingColorMin = min;
        flashingColorMax = max;
        flashingFreq = freq;
    }

    public void FlashingOff() { }

    public void OccluderOn() { }

    public void OccluderSwitch() { }
}
