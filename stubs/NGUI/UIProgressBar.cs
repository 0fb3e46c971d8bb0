// Stand-in for NGUI: UIProgressBar, a 0..1 value (optionally in steps) shown as the foreground's share of the background.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
    /// <summary>The bar whose onChange is running.</summary>
    public static UIProgressBar current;

    /// <summary>Its width follows the value as a share of the background's width.</summary>
    public UIWidget foregroundWidget;
    public UIWidget backgroundWidget;

    /// <summary>More than 1 snaps the value to that many evenly spaced steps.</summary>
    public int numberOfSteps = 0;

    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] protected float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set
        {
            float v = Snap(Mathf.Clamp01(value));
            if (mValue == v) return;
            mValue = v;
            ForceUpdate();
            if (current == null && EventDelegate.IsValid(onChange))
            {
                current = this;
                EventDelegate.Execute(onChange);
                current = null;
            }
        }
    }

    float Snap(float v)
    {
        if (numberOfSteps <= 1) return v;
        return Mathf.Round(v * (numberOfSteps - 1)) / (numberOfSteps - 1);
    }

    /// <summary>Brings the visuals in line with the value.</summary>
    public virtual void ForceUpdate()
    {
        if (foregroundWidget != null && backgroundWidget != null)
            foregroundWidget.width = Mathf.RoundToInt(backgroundWidget.width * mValue);
    }

    protected void Start()
    {
        ForceUpdate();
    }
}
