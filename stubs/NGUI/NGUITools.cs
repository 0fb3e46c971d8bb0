// Stand-in for NGUI: NGUITools, helpers to add, activate, find and destroy UI objects.
using UnityEngine;

public static class NGUITools
{
    public static void SetActiveSelf(GameObject go, bool state)
    {
        if (go != null && go.activeSelf != state) go.SetActive(state);
    }

    public static void SetActive(GameObject go, bool state)
    {
        if (go != null) SetActiveSelf(go, state);
    }

    public static void SetActiveChildren(GameObject go, bool state)
    {
        if (go == null) return;
        Transform t = go.transform;
        for (int i = 0; i < t.childCount; ++i) SetActive(t.GetChild(i).gameObject, state);
    }

    public static bool GetActive(GameObject go)
    {
        return go != null && go.activeInHierarchy;
    }

    public static bool GetActive(Behaviour mb)
    {
        return mb != null && mb.enabled && mb.gameObject.activeInHierarchy;
    }

    /// <summary>The component on go or on the nearest parent that has one, active or not.</summary>
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        return go != null ? FindInParents<T>(go.transform) : null;
    }

    public static T FindInParents<T>(Transform trans) where T : Component
    {
        for (Transform t = trans; t != null; t = t.parent)
        {
            T comp = t.GetComponent<T>();
            if (comp != null) return comp;
        }
        return null;
    }

    /// <summary>A copy of prefab placed at the parent's origin, on the parent's layer.</summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = parent != null ? Object.Instantiate(prefab, parent.transform, false) : Object.Instantiate(prefab);
        if (go != null && parent != null)
        {
            Transform t = go.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    /// <summary>The camera that draws the given layer: a UICamera's first, then any camera.</summary>
    public static Camera FindCameraForLayer(int layer)
    {
        int mask = 1 << layer;
        for (int i = 0; i < UICamera.list.size; ++i)
        {
            Camera cam = UICamera.list.buffer[i].cachedCamera;
            if (cam != null && (cam.cullingMask & mask) != 0) return cam;
        }
        Camera main = Camera.main;
        if (main != null && (main.cullingMask & mask) != 0) return main;
        foreach (Camera cam in Camera.allCameras)
            if (cam != null && (cam.cullingMask & mask) != 0) return cam;
        return null;
    }

    /// <summary>Destroys at the end of the frame; a GameObject leaves its parent at once so layouts stop counting it.</summary>
    public static void Destroy(Object obj)
    {
        if (obj == null) return;
        if (obj is Transform tr) obj = tr.gameObject;
        if (obj is GameObject go) go.transform.parent = null;
        Object.Destroy(obj);
    }

    public static void DestroyImmediate(Object obj)
    {
        if (obj != null) Object.DestroyImmediate(obj);
    }
}
