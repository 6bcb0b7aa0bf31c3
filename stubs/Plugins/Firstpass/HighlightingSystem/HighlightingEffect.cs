// Stand-in for HighlightingSystem's camera effect that draws the highlights.
using UnityEngine;

public class HighlightingEffect : MonoBehaviour { }
