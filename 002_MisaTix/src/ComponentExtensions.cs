/*
 * Extension helpers: a component's transform as a RectTransform (null if it isn't one), and
 * unclamped linear remapping, where 5 in 0..10 mapped to 100..200 gives 150.
 */
using UnityEngine;

public static class ComponentExtensions
{
    public static RectTransform rectTransform(this Component cp)
    {
        return cp.transform as RectTransform;
    }

    public static float Remap(this float value, float from1, float to1, float from2, float to2)
    {
        return (value - from1) / (to1 - from1) * (to2 - from2) + from2;
    }
}
