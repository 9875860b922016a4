// Stand-in for NGUI's UILabel: a text widget. There is no font rendering: the printed size is
// estimated at 0.5·fontSize per character wide and fontSize per line high; ResizeFreely sizes the
// widget to that, ResizeHeight sets the height from the lines wrapped at the widget's width.
using UnityEngine;

public class UILabel : UIWidget
{
    public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }

    [SerializeField] protected string mText = "";
    [SerializeField] protected int mFontSize = 16;
    [SerializeField] protected Overflow mOverflow = Overflow.ShrinkContent;
    [SerializeField] protected Font mTrueTypeFont;

    public string text
    {
        get { return mText; }
        set { mText = value ?? ""; ProcessText(); }
    }

    public int fontSize
    {
        get { return mFontSize; }
        set { mFontSize = Mathf.Max(0, value); ProcessText(); }
    }

    public Overflow overflowMethod
    {
        get { return mOverflow; }
        set { mOverflow = value; ProcessText(); }
    }

    public Font trueTypeFont
    {
        get { return mTrueTypeFont; }
        set { mTrueTypeFont = value; ProcessText(); }
    }

    // wrapWidth 0: no wrapping.
    Vector2 Estimate(int wrapWidth)
    {
        float charWidth = 0.5f * mFontSize;
        int perLine = (wrapWidth > 0 && charWidth > 0f) ? Mathf.Max(1, Mathf.FloorToInt(wrapWidth / charWidth)) : int.MaxValue;
        int lines = 0, longest = 0;
        foreach (string line in mText.Replace("\r", "").Split('\n'))
        {
            int n = line.Length;
            if (n > perLine) { lines += (n + perLine - 1) / perLine; longest = perLine; }
            else { lines++; if (n > longest) longest = n; }
        }
        return new Vector2(longest * charWidth, lines * mFontSize);
    }

    void ProcessText()
    {
        if (mOverflow == Overflow.ResizeFreely)
        {
            Vector2 s = Estimate(0);
            mWidth = Mathf.Max(2, Mathf.CeilToInt(s.x));
            mHeight = Mathf.Max(2, Mathf.CeilToInt(s.y));
        }
        else if (mOverflow == Overflow.ResizeHeight)
        {
            mHeight = Mathf.Max(2, Mathf.CeilToInt(Estimate(mWidth).y));
        }
    }
}
