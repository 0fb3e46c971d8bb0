// Stand-in for EasyTouch: turns the touches the host sets on Input into EasyTouch's static events
// (touch start/up, simple tap, swipe start/move/end, two-finger start/up, pinch in/out/end).
using System.Collections.Generic;
using UnityEngine;

public class EasyTouch : MonoBehaviour
{
    public enum GestureType
    {
        Tap,
        Drag,
        Swipe,
        None,
        LongTap,
        Pinch,
        Twist,
        Cancel,
        Acquisition,
    }

    public enum SwipeDirection
    {
        None,
        Left,
        Right,
        Up,
        Down,
        UpLeft,
        UpRight,
        DownLeft,
        DownRight,
        Other,
    }

    public delegate void TouchStartHandler(Gesture gesture);
    public delegate void TouchUpHandler(Gesture gesture);
    public delegate void SimpleTapHandler(Gesture gesture);
    public delegate void SwipeStartHandler(Gesture gesture);
    public delegate void SwipeHandler(Gesture gesture);
    public delegate void SwipeEndHandler(Gesture gesture);
    public delegate void TouchStart2FingersHandler(Gesture gesture);
    public delegate void TouchUp2FingersHandler(Gesture gesture);
    public delegate void PinchHandler(Gesture gesture);
    public delegate void PinchInHandler(Gesture gesture);
    public delegate void PinchOutHandler(Gesture gesture);
    public delegate void PinchEndHandler(Gesture gesture);

    public static event TouchStartHandler On_TouchStart;
    public static event TouchUpHandler On_TouchUp;
    public static event SimpleTapHandler On_SimpleTap;
    public static event SwipeStartHandler On_SwipeStart;
    public static event SwipeHandler On_Swipe;
    public static event SwipeEndHandler On_SwipeEnd;
    public static event TouchStart2FingersHandler On_TouchStart2Fingers;
    public static event TouchUp2FingersHandler On_TouchUp2Fingers;
    public static event PinchHandler On_Pinch;
    public static event PinchInHandler On_PinchIn;
    public static event PinchOutHandler On_PinchOut;
    public static event PinchEndHandler On_PinchEnd;

    public static EasyTouch instance;

    public bool enable = true;

    /// <summary>Cameras whose NGUI events EasyTouch defers to, and the layers they draw.</summary>
    public List<Camera> nGUICameras = new List<Camera>();
    /// <summary>
    /// Update never reads nGUICameras or nGUILayers. In this stub, touches over NGUI widgets
    /// therefore still raise every event, unlike EasyTouch, which can leave such touches to NGUI
    /// when its NGUI mode is on.
    /// </summary>
    public LayerMask nGUILayers;

    /// <summary>Movement (pixels) beyond which a touch is a swipe, and the longest press that is still a tap.</summary>
    public float swipeTolerance = 10f;
    public float maxTapTime = 0.3f;

    class FingerState
    {
        public Vector2 start;
        public Vector2 last;
        public float startTime;
        public bool swiping;
    }

    Dictionary<int, FingerState> mFingers = new Dictionary<int, FingerState>();
    float mPinchDistance = -1f;
    bool mPinching;
    bool mTwoFingers;

    /// <summary>Touches down, while EasyTouch is enabled.</summary>
    public static int GetTouchCount()
    {
        return instance != null && instance.enable ? Input.touchCount : 0;
    }

    public static void SetEnabled(bool enable)
    {
        if (instance != null) instance.enable = enable;
    }

    void Awake()
    {
        instance = this;
        mFingers = new Dictionary<int, FingerState>();
    }

    void OnEnable()
    {
        instance = this;
    }

    void Update()
    {
        if (!enable)
        {
            mFingers.Clear();
            return;
        }
        Touch[] touches = Input.touches;
        int count = touches.Length;
        float now = Time.unscaledTime;

        var seen = new HashSet<int>();
        foreach (Touch t in touches)
        {
            seen.Add(t.fingerId);
            bool ended = t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled;
            FingerState f;
            bool known = mFingers.TryGetValue(t.fingerId, out f);
            if (!known && ended) continue;
            if (t.phase == TouchPhase.Began || !known)
            {
                f = new FingerState { start = t.position, last = t.position, startTime = now };
                mFingers[t.fingerId] = f;
                if (On_TouchStart != null) On_TouchStart(Make(t, f, count, now));
                continue;
            }
            if (count == 1 && !f.swiping && (t.position - f.start).magnitude > swipeTolerance)
            {
                f.swiping = true;
                if (On_SwipeStart != null) On_SwipeStart(Make(t, f, count, now));
            }
            else if (f.swiping && !ended && t.position != f.last && On_Swipe != null) On_Swipe(Make(t, f, count, now));
            if (ended)
            {
                if (On_TouchUp != null) On_TouchUp(Make(t, f, count, now));
                if (f.swiping)
                {
                    if (On_SwipeEnd != null) On_SwipeEnd(Make(t, f, count, now));
                }
                else if (count == 1 && now - f.startTime <= maxTapTime && On_SimpleTap != null) On_SimpleTap(Make(t, f, count, now));
                mFingers.Remove(t.fingerId);
            }
            f.last = t.position;
        }
        // A finger the host no longer lists is gone without an end event.
        foreach (int id in new List<int>(mFingers.Keys))
            if (!seen.Contains(id)) mFingers.Remove(id);

        UpdateTwoFingers(touches);
    }

    void UpdateTwoFingers(Touch[] touches)
    {
        bool two = touches.Length >= 2;
        if (two && !mTwoFingers)
        {
            mTwoFingers = true;
            mPinchDistance = Vector2.Distance(touches[0].position, touches[1].position);
            if (On_TouchStart2Fingers != null) On_TouchStart2Fingers(MakeGesture(touches[0], touches.Length));
            return;
        }
        if (!mTwoFingers) return;

        bool ending = !two || touches[0].phase == TouchPhase.Ended || touches[1].phase == TouchPhase.Ended;
        if (two)
        {
            float distance = Vector2.Distance(touches[0].position, touches[1].position);
            float delta = distance - mPinchDistance;
            if (Mathf.Abs(delta) > 0.01f)
            {
                mPinching = true;
                mPinchDistance = distance;
                Gesture g = MakeGesture(touches[0], touches.Length);
                g.position = (touches[0].position + touches[1].position) * 0.5f;
                g.deltaPinch = Mathf.Abs(delta);
                if (On_Pinch != null) On_Pinch(g);
                if (delta < 0f) { if (On_PinchIn != null) On_PinchIn(g); }
                else if (On_PinchOut != null) On_PinchOut(g);
            }
        }
        if (!ending) return;
        Gesture end = MakeGesture(touches.Length > 0 ? touches[0] : new Touch(), touches.Length);
        if (mPinching && On_PinchEnd != null) On_PinchEnd(end);
        if (On_TouchUp2Fingers != null) On_TouchUp2Fingers(end);
        mPinching = false;
        mTwoFingers = false;
        mPinchDistance = -1f;
    }

    static Gesture MakeGesture(Touch t, int count)
    {
        return new Gesture
        {
            fingerIndex = t.fingerId,
            touchCount = count,
            position = t.position,
            deltaPosition = t.deltaPosition,
            startPosition = t.position,
        };
    }

    static Gesture Make(Touch t, FingerState f, int count, float now)
    {
        Vector2 swipe = t.position - f.start;
        return new Gesture
        {
            fingerIndex = t.fingerId,
            touchCount = count,
            startPosition = f.start,
            position = t.position,
            deltaPosition = t.position - f.last,
            actionTime = now - f.startTime,
            swipeVector = swipe,
            swipeLength = swipe.magnitude,
            swipe = Direction(swipe),
        };
    }

    static SwipeDirection Direction(Vector2 v)
    {
        if (v.magnitude < 0.01f) return SwipeDirection.None;
        float angle = Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg;
        if (angle < 0f) angle += 360f;
        int sector = Mathf.RoundToInt(angle / 45f) % 8;
        switch (sector)
        {
            case 0: return SwipeDirection.Right;
            case 1: return SwipeDirection.UpRight;
            case 2: return SwipeDirection.Up;
            case 3: return SwipeDirection.UpLeft;
            case 4: return SwipeDirection.Left;
            case 5: return SwipeDirection.DownLeft;
            case 6: return SwipeDirection.Down;
            default: return SwipeDirection.DownRight;
        }
    }
}
