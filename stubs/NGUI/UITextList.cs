// Stand-in for NGUI: UITextList, paragraphs shown in a label a screenful at a time, scrolled by scrollValue / scrollBar.
using System.Collections.Generic;
using UnityEngine;

public class UITextList : MonoBehaviour
{
    /// <summary>Shows the visible lines; the label on this object when unset.</summary>
    public UILabel textLabel;

    public UIScrollBar scrollBar;

    /// <summary>Oldest paragraphs are dropped beyond this many.</summary>
    public int paragraphHistory = 100;

    readonly List<string> mParagraphs = new List<string>();
    float mScroll;
    bool mUpdating;

    UILabel label
    {
        get
        {
            if (textLabel == null) textLabel = GetComponent<UILabel>();
            return textLabel;
        }
    }

    /// <summary>0 shows the first lines, 1 the last.</summary>
    public float scrollValue
    {
        get { return mScroll; }
        set
        {
            mScroll = Mathf.Clamp01(value);
            UpdateVisibleText();
        }
    }

    public void Add(string text)
    {
        mParagraphs.Add(text ?? "");
        if (paragraphHistory > 0 && mParagraphs.Count > paragraphHistory) mParagraphs.RemoveRange(0, mParagraphs.Count - paragraphHistory);
        UpdateVisibleText();
    }

    public void Clear()
    {
        mParagraphs.Clear();
        mScroll = 0f;
        UpdateVisibleText();
    }

    void Start()
    {
        if (scrollBar != null) EventDelegate.Add(scrollBar.onChange, OnScrollBar);
        UpdateVisibleText();
    }

    void OnScrollBar()
    {
        if (!mUpdating) scrollValue = UIProgressBar.current.value;
    }

    /// <summary>Wraps every paragraph at the label's width, puts the lines that fit its height into the label, and sizes the scroll bar's thumb to that share.</summary>
    void UpdateVisibleText()
    {
        UILabel lbl = label;
        if (lbl == null) return;
        var lines = new List<string>();
        foreach (string p in mParagraphs) lines.AddRange(lbl.WrapToLines(p));

        int visible = Mathf.Max(1, lbl.height / Mathf.Max(1, lbl.fontSize));
        int first = lines.Count > visible ? Mathf.RoundToInt(mScroll * (lines.Count - visible)) : 0;
        int count = Mathf.Min(visible, lines.Count - first);
        lbl.text = string.Join("\n", lines.GetRange(first, count));

        if (scrollBar != null)
        {
            mUpdating = true;
            scrollBar.barSize = lines.Count > visible ? (float)visible / lines.Count : 1f;
            scrollBar.value = mScroll;
            mUpdating = false;
        }
    }
}
