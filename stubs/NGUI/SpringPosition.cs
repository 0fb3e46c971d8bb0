// Stand-in for NGUI: SpringPosition, springs a transform toward a target position, then switches itself off.
using UnityEngine;

public class SpringPosition : MonoBehaviour
{
    public delegate void OnFinished();

    /// <summary>The spring whose onFinished is running.</summary>
    public static SpringPosition current;

    public Vector3 target = Vector3.zero;
    public float strength = 10f;
    public bool worldSpace = false;
    public bool ignoreTimeScale = false;
    public OnFinished onFinished;

    /// <summary>Starts (or retargets) the spring on go, toward a local position.</summary>
    public static SpringPosition Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPosition sp = go.GetComponent<SpringPosition>();
        if (sp == null) sp = go.AddComponent<SpringPosition>();
        sp.target = pos;
        sp.strength = strength;
        sp.onFinished = null;
        sp.enabled = true;
        return sp;
    }

    void Update()
    {
        float delta = ignoreTimeScale ? RealTime.deltaTime : Time.deltaTime;
        Transform t = transform;
        Vector3 pos = worldSpace ? t.position : t.localPosition;
        pos = NGUIMath.SpringLerp(pos, target, strength, delta);
        bool done = (pos - target).sqrMagnitude < 0.01f;
        if (done) pos = target;
        if (worldSpace) t.position = pos;
        else t.localPosition = pos;

        if (!done) return;
        enabled = false;
        if (onFinished != null)
        {
            current = this;
            onFinished();
            current = null;
        }
    }
}
