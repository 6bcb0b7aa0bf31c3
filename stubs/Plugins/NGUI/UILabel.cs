// Stand-in for NGUI's UILabel: text measured as fontSize/2 wide per character, fontSize high per line.
using UnityEngine;

public class UILabel : UIWidget
{
    public enum Overflow { ShrinkContent, ResizeFreely, ResizeHeight }

    public string text = "";
    public int fontSize = 16;
    public Overflow overflowMethod = Overflow.ShrinkContent;

    public override int width { get { Fit(); return mWidth; } }

    public override int height { get { Fit(); return mHeight; } }

    public Vector2 localSize { get { return new Vector2(width, height); } }

    void Fit()
    {
        float cw = fontSize / 2f;
        var lines = (text ?? "").Split('\n');
        // NGUI also offers ClampContent, absent here, and shrinks the text under ShrinkContent,
        // which changes nothing here.
        if (overflowMethod == Overflow.ResizeFreely)
        {
            int longest = 0;
            foreach (var l in lines) longest = Mathf.Max(longest, l.Length);
            mWidth = Mathf.RoundToInt(longest * cw);
            mHeight = lines.Length * fontSize;
        }
        else if (overflowMethod == Overflow.ResizeHeight)
        {
            int perLine = Mathf.Max(1, Mathf.FloorToInt(mWidth / cw)), n = 0;
            foreach (var l in lines) n += Mathf.Max(1, (l.Length + perLine - 1) / perLine);
            mHeight = n * fontSize;
        }
    }
}
