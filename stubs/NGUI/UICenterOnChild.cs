// Stand-in for NGUI: UICenterOnChild, springs the scroll view above it so the child nearest the clip centre is centred.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
    public float springStrength = 8f;

    /// <summary>Runs when the centring spring has arrived.</summary>
    public SpringPanel.OnFinished onFinished;

    GameObject mCenteredObject;

    void OnEnable()
    {
        Recenter();
    }

    /// <summary>Finds the active child closest to the clip centre and springs the scroll view to it.</summary>
    public void Recenter()
    {
        UIScrollView sv = NGUITools.FindInParents<UIScrollView>(gameObject);
        if (sv == null) return;
        UIPanel panel = sv.panel;
        Transform pt = panel.transform;
        Vector4 clip = panel.finalClipRegion;
        Vector3 center = pt.TransformPoint(new Vector3(clip.x, clip.y, 0f));

        Transform closest = null;
        float best = float.MaxValue;
        Transform t = transform;
        for (int i = 0; i < t.childCount; ++i)
        {
            Transform child = t.GetChild(i);
            if (!child.gameObject.activeInHierarchy) continue;
            float d = (child.position - center).sqrMagnitude;
            if (d < best)
            {
                best = d;
                closest = child;
            }
        }
        mCenteredObject = closest != null ? closest.gameObject : null;
        if (closest == null) return;

        Vector3 offset = pt.InverseTransformPoint(closest.position) - pt.InverseTransformPoint(center);
        if (!sv.canMoveHorizontally) offset.x = 0f;
        if (!sv.canMoveVertically) offset.y = 0f;
        offset.z = 0f;
        SpringPanel.Begin(panel.gameObject, pt.localPosition - offset, springStrength).onFinished = onFinished;
    }
}
