// Stand-in for NGUI's UIInput: the value shows in its label; one input is selected at a time.
using UnityEngine;

public class UIInput : MonoBehaviour
{
    static UIInput selection;

    public UILabel label;
    string mValue = "";

    public string value
    {
        get { return mValue; }
        set { mValue = value ?? ""; if (label != null) label.text = mValue; }
    }

    public bool isSelected
    {
        get { return selection == this; }
        set { if (value) selection = this; else if (selection == this) selection = null; }
    }
}

// Stand-in for NGUI's UIInputOnGUI.
public class UIInputOnGUI : MonoBehaviour { }
