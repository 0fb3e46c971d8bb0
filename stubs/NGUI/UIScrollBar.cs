// Stand-in for NGUI: UIScrollBar, a progress bar whose thumb covers barSize (the visible share of the content).
using UnityEngine;

public class UIScrollBar : UIProgressBar
{
    [SerializeField] float mSize = 1f;

    public float barSize
    {
        get { return mSize; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (mSize == v) return;
            mSize = v;
            ForceUpdate();
        }
    }

    /// <summary>The thumb (foreground) is barSize of the track and slides along it by value.</summary>
    public override void ForceUpdate()
    {
        if (foregroundWidget == null || backgroundWidget == null) return;
        int track = backgroundWidget.width;
        int thumb = Mathf.RoundToInt(track * mSize);
        foregroundWidget.width = thumb;
        Vector3 pos = foregroundWidget.transform.localPosition;
        pos.x = backgroundWidget.transform.localPosition.x + (track - thumb) * (mValue - 0.5f);
        foregroundWidget.transform.localPosition = pos;
    }
}
