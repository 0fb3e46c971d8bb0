// Stand-in for NGUI: UILabel, a text widget; its printed size is its line count times the font size, wrapped at its width.
using System.Collections.Generic;
using UnityEngine;

public class UILabel : UIWidget
{
    public enum Overflow
    {
        ShrinkContent,
        ClampContent,
        ResizeFreely,
        ResizeHeight,
    }

    public enum Crispness
    {
        Never,
        OnDesktop,
        Always,
    }

    public Crispness keepCrispWhenShrunk = Crispness.OnDesktop;

    [SerializeField] string mText = "";
    [SerializeField] int mFontSize = 16;
    [SerializeField] Overflow mOverflow = Overflow.ShrinkContent;
    [SerializeField] NGUIText.Alignment mAlignment = NGUIText.Alignment.Automatic;
    [SerializeField] int mMaxLineCount = 0;
    [SerializeField] int mSpacingY = 0;
    [SerializeField] bool mEncoding = true;

    string mProcessedText = "";
    Vector2 mCalculatedSize = Vector2.zero;
    float mScale = 1f;
    bool mShouldBeProcessed = true;

    public string text
    {
        get { return mText; }
        set
        {
            if (value == null) value = "";
            if (mText == value) return;
            mText = value;
            MarkAsChanged();
        }
    }

    public int fontSize
    {
        get { return mFontSize; }
        set
        {
            value = Mathf.Clamp(value, 0, 256);
            if (mFontSize == value) return;
            mFontSize = value;
            MarkAsChanged();
        }
    }

    /// <summary>Size of the font the label was designed with; without fonts it is the label's own size.</summary>
    public int defaultFontSize { get { return mFontSize; } }

    public Overflow overflowMethod
    {
        get { return mOverflow; }
        set
        {
            if (mOverflow == value) return;
            mOverflow = value;
            MarkAsChanged();
        }
    }

    public NGUIText.Alignment alignment
    {
        get { return mAlignment; }
        set
        {
            if (mAlignment == value) return;
            mAlignment = value;
            MarkAsChanged();
        }
    }

    /// <summary>The text as wrapped (and clipped or shrunk) to the label's size.</summary>
    public string processedText
    {
        get
        {
            if (mShouldBeProcessed) ProcessText();
            return mProcessedText;
        }
    }

    public Vector2 printedSize
    {
        get
        {
            if (mShouldBeProcessed) ProcessText();
            return mCalculatedSize;
        }
    }

    public override int width
    {
        get
        {
            if (mShouldBeProcessed && mOverflow == Overflow.ResizeFreely) ProcessText();
            return mWidth;
        }
        set
        {
            if (mOverflow == Overflow.ResizeFreely) return;
            base.width = value;
        }
    }

    public override int height
    {
        get
        {
            if (mShouldBeProcessed && (mOverflow == Overflow.ResizeFreely || mOverflow == Overflow.ResizeHeight)) ProcessText();
            return mHeight;
        }
        set
        {
            if (mOverflow == Overflow.ResizeFreely || mOverflow == Overflow.ResizeHeight) return;
            base.height = value;
        }
    }

    public override Vector3[] localCorners
    {
        get
        {
            if (mShouldBeProcessed) ProcessText();
            return base.localCorners;
        }
    }

    public override void MarkAsChanged()
    {
        mShouldBeProcessed = true;
        base.MarkAsChanged();
    }

    protected override void OnResize()
    {
        mShouldBeProcessed = true;
        base.OnResize();
    }

    /// <summary>Loads this label's settings into NGUIText.</summary>
    public void UpdateNGUIText()
    {
        NGUIText.fontSize = mFontSize;
        NGUIText.fontScale = mScale;
        NGUIText.rectWidth = mWidth;
        NGUIText.rectHeight = mHeight;
        Vector4 dr = drawRegion;
        NGUIText.regionWidth = Mathf.RoundToInt(mWidth * (dr.z - dr.x));
        NGUIText.regionHeight = Mathf.RoundToInt(mHeight * (dr.w - dr.y));
        NGUIText.maxLines = mMaxLineCount;
        NGUIText.spacingY = mSpacingY;
        NGUIText.encoding = mEncoding;
        // In this stub, Automatic alignment always becomes Left, whatever the label's pivot. NGUI
        // instead picks Left, Right or Center from the pivot's side.
        NGUIText.alignment = mAlignment == NGUIText.Alignment.Automatic ? NGUIText.Alignment.Left : mAlignment;
        NGUIText.Update(false);
    }

    /// <summary>Wraps the text to the label and resizes the label as its overflow mode asks.</summary>
    public void ProcessText()
    {
        mShouldBeProcessed = false;
        mScale = 1f;
        UpdateNGUIText();

        if (mOverflow == Overflow.ResizeFreely)
        {
            NGUIText.rectWidth = NGUIText.regionWidth = 1000000;
        }
        if (mOverflow == Overflow.ResizeFreely || mOverflow == Overflow.ResizeHeight)
        {
            NGUIText.rectHeight = NGUIText.regionHeight = 1000000;
        }

        for (int size = mFontSize; ; --size)
        {
            mScale = mFontSize > 0 ? (float)size / mFontSize : 1f;
            NGUIText.fontScale = mScale;
            NGUIText.Update(false);
            bool fits = NGUIText.WrapText(mText, out mProcessedText, true);
            if (mOverflow == Overflow.ShrinkContent && !fits && size > 1) continue;
            break;
        }

        mCalculatedSize = NGUIText.CalculatePrintedSize(mProcessedText);
        if (mOverflow == Overflow.ResizeFreely)
        {
            mWidth = EvenSize(mCalculatedSize.x, minWidth);
            mHeight = EvenSize(mCalculatedSize.y, minHeight);
        }
        else if (mOverflow == Overflow.ResizeHeight)
        {
            mHeight = EvenSize(mCalculatedSize.y, minHeight);
        }
    }

    static int EvenSize(float size, int min)
    {
        int v = Mathf.Max(min, Mathf.RoundToInt(size));
        return (v & 1) == 1 ? v + 1 : v;
    }

    /// <summary>The label's text broken into the lines it prints at its width (all of them, whatever the height).</summary>
    internal List<string> WrapToLines(string value)
    {
        UpdateNGUIText();
        int perLine = NGUIText.glyphWidth > 0f ? Mathf.Max(1, Mathf.FloorToInt(NGUIText.regionWidth / NGUIText.glyphWidth + 0.001f)) : int.MaxValue;
        return NGUIText.WrapLines(value, perLine);
    }

    public override void MakePixelPerfect()
    {
        ProcessText();
        base.MakePixelPerfect();
    }
}
