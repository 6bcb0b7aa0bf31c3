// Stand-in for NGUI's UICamera: input reaches scripts as messages (OnClick, OnPress, OnDrag...) sent by the caller.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public bool allowMultiTouch = true;
}
