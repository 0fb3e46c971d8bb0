/*
 * Small helpers: a cast of a component's transform to RectTransform, which gives null when it
 * isn't one, and linear remapping of a value between two ranges.
 */
using UnityEngine;

public static class ComponentExtensions
{
    public static RectTransform rectTransform(this Component cp)
    {
        return cp.transform as RectTransform;
    }

    /// <summary>
    /// For example, 5 mapped from 0..10 to 100..200 gives 150. When from1 equals to1, the division
    /// is by zero.
    /// </summary>
    public static float Remap(this float value, float from1, float to1, float from2, float to2)
    {
        return (value - from1) / (to1 - from1) * (to2 - from2) + from2;
    }
}
