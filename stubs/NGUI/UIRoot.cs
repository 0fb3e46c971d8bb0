// Stand-in for NGUI: UIRoot, the top of a UI tree; decides how many UI pixels tall the screen is.
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    public enum Scaling
    {
        Flexible,
        Constrained,
        ConstrainedOnMobiles,
    }

    /// <summary>Enabled roots.</summary>
    public static List<UIRoot> list = new List<UIRoot>();

    public Scaling scalingStyle = Scaling.Flexible;
    public int manualWidth = 1280;
    public int manualHeight = 720;
    public int minimumHeight = 320;
    public int maximumHeight = 1536;
    public bool fitWidth = false;
    public bool fitHeight = true;
    public bool adjustByDPI = false;
    public bool shrinkPortraitUI = false;

    /// <summary>Height of the screen in UI pixels under the current scaling style.</summary>
    public int activeHeight
    {
        get
        {
            int sw = Mathf.Max(1, Screen.width), sh = Mathf.Max(1, Screen.height);
            if (scalingStyle == Scaling.Constrained)
            {
                float aspect = (float)sw / sh;
                float designAspect = (float)manualWidth / manualHeight;
                if (fitWidth && fitHeight) return aspect < designAspect ? Mathf.RoundToInt(manualWidth / aspect) : manualHeight;
                if (fitWidth) return Mathf.RoundToInt(manualWidth / aspect);
                return manualHeight;
            }
            float h = sh;
            if (shrinkPortraitUI && sh > sw) h = h * sw / sh;
            int height = adjustByDPI ? NGUIMath.AdjustByDPI(h) : Mathf.RoundToInt(h);
            return Mathf.Clamp(height, minimumHeight, Mathf.Max(minimumHeight, maximumHeight));
        }
    }

    /// <summary>UI pixels per screen pixel.</summary>
    public float pixelSizeAdjustment
    {
        get { return Screen.height > 0 ? (float)activeHeight / Screen.height : 1f; }
    }

    void OnEnable()
    {
        if (!list.Contains(this)) list.Add(this);
    }

    void OnDisable()
    {
        list.Remove(this);
    }
}
