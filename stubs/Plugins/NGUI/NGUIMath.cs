// Stand-in for NGUI's NGUIMath.
using UnityEngine;

public static class NGUIMath
{
    // Moves from towards to as a damped spring: the remaining distance shrinks by e^(-strength * deltaTime).
    public static Vector3 SpringLerp(Vector3 from, Vector3 to, float strength, float deltaTime)
    {
        float t = 1f - (float)System.Math.Exp(-strength * Mathf.Min(deltaTime, 1f));
        return from + (to - from) * t;
    }
}
