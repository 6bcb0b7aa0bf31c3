// Stand-in for NGUI's UIButtonColor and UIButton.
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
    public enum State { Normal, Disabled }

    public State state;

    public void SetState(State s, bool instant) { state = s; }
}

public class UIButton : UIButtonColor
{
    public string normalSprite;
}
