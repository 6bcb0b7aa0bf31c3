/*
 * Holds a UI Text reference assigned in the inspector and has no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConfessionWordsSetter : MonoBehaviour
{
    public Text Text;
}
