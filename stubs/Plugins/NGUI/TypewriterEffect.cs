// Stand-in for NGUI's TypewriterEffect: the text is shown whole; isActive says whether it is still being typed.
using UnityEngine;

public class TypewriterEffect : MonoBehaviour
{
    public bool isActive;
}
