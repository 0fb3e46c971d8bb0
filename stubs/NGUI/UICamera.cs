// Stand-in for NGUI: UICamera, the UI event system. The host delivers input through the Simulate* methods;
// events reach objects as NGUI sends them: SendMessage (OnHover, OnPress, OnSelect, OnClick, OnDoubleClick, OnKey, OnInput,
// OnScroll for the mouse wheel, and OnTooltip once the pointer has rested on the hovered object for tooltipDelay).
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public enum ControlScheme
    {
        Mouse,
        Touch,
        Controller,
    }

    public enum ClickNotification
    {
        None,
        Always,
        BasedOnDelta,
    }

    /// <summary>State of one mouse button or finger.</summary>
    public class MouseOrTouch
    {
        public Vector2 pos;
        public Vector2 lastPos;
        public Vector2 delta;
        public Vector2 totalDelta;
        public GameObject last;
        public GameObject current;
        public GameObject pressed;
        public GameObject dragged;
        public float pressTime;
        public float clickTime;
        public ClickNotification clickNotification = ClickNotification.Always;
        public bool dragStarted;
    }

    /// <summary>Enabled UI cameras.</summary>
    public static BetterList<UICamera> list = new BetterList<UICamera>();

    /// <summary>The camera that is sending the current event.</summary>
    public static UICamera current;

    public static Camera currentCamera;

    public static ControlScheme currentScheme = ControlScheme.Mouse;

    /// <summary>The touch being processed while an event is sent; null between events.</summary>
    public static MouseOrTouch currentTouch;

    public static int currentTouchID = -100;

    /// <summary>Receives the events that hit no object.</summary>
    public static GameObject fallThrough;

    /// <summary>Touches that are down.</summary>
    public static List<MouseOrTouch> activeTouches = new List<MouseOrTouch>();

    /// <summary>Two clicks closer together than this make a double click.</summary>
    public const float doubleClickTime = 0.25f;

    /// <summary>Counts the input events delivered so far (one per Simulate* call).</summary>
    internal static int eventCount;

    /// <summary>Seconds the pointer rests on the hovered object, not pressed, before it gets OnTooltip(true).</summary>
    public float tooltipDelay = 1f;

    static readonly MouseOrTouch sMouse = new MouseOrTouch();
    static GameObject mSelected;
    static GameObject mHover;
    static GameObject mTooltip;
    static float mTooltipTime;

    public Camera cachedCamera { get { return GetComponent<Camera>(); } }

    /// <summary>Selecting sends OnSelect(false) to the old object and OnSelect(true) to the new one.</summary>
    public static GameObject selectedObject
    {
        get { return mSelected; }
        set
        {
            if (mSelected == value) return;
            GameObject old = mSelected;
            mSelected = value;
            if (old != null) Notify(old, "OnSelect", false);
            if (mSelected != null && mSelected == value) Notify(value, "OnSelect", true);
        }
    }

    /// <summary>Hovering sends OnHover(false) to the old object and OnHover(true) to the new one.</summary>
    public static GameObject hoveredObject
    {
        get { return mHover; }
        set
        {
            if (mHover == value) return;
            HideTooltip();
            GameObject old = mHover;
            mHover = value;
            if (old != null) Notify(old, "OnHover", false);
            if (mHover != null && mHover == value) Notify(value, "OnHover", true);
        }
    }

    /// <summary>Sends the message to an active object's scripts (no receiver needed).</summary>
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go != null && go.activeInHierarchy) go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
    }

    static void BeginEvent(GameObject go)
    {
        ++eventCount;
        current = list.size > 0 ? list.buffer[0] : null;
        currentCamera = current != null ? current.cachedCamera : null;
        currentTouch = sMouse;
        currentTouchID = -1;
        sMouse.lastPos = sMouse.pos;
        if (go != null)
        {
            Vector3 p = go.transform.position;
            sMouse.pos = currentCamera != null ? (Vector2)currentCamera.WorldToScreenPoint(p) : new Vector2(p.x, p.y);
        }
        sMouse.delta = sMouse.pos - sMouse.lastPos;
    }

    static void EndEvent()
    {
        currentTouch = null;
        currentTouchID = -100;
        current = null;
    }

    /// <summary>Press (hover, OnPress(true), select) or release (OnPress(false), then OnClick and OnDoubleClick when the press was not dragged or cancelled) on go.</summary>
    public static void SimulatePress(GameObject go, bool pressed)
    {
        if (go == null) go = fallThrough;
        BeginEvent(go);
        MouseOrTouch touch = sMouse;
        touch.last = touch.current;
        touch.current = go;
        if (pressed)
        {
            hoveredObject = go;
            touch.pressed = go;
            touch.dragged = null;
            touch.dragStarted = false;
            touch.totalDelta = Vector2.zero;
            touch.pressTime = RealTime.time;
            touch.clickNotification = ClickNotification.Always;
            if (!activeTouches.Contains(touch)) activeTouches.Add(touch);
            HideTooltip();
            Notify(go, "OnPress", true);
            selectedObject = go;
        }
        else
        {
            GameObject down = touch.pressed;
            if (down != null)
            {
                Notify(down, "OnPress", false);
                if (down == go && !touch.dragStarted && touch.clickNotification != ClickNotification.None)
                {
                    float time = RealTime.time;
                    Notify(go, "OnClick", null);
                    if (touch.clickTime + doubleClickTime > time) Notify(go, "OnDoubleClick", null);
                    touch.clickTime = time;
                }
            }
            touch.pressed = null;
            touch.dragged = null;
            activeTouches.Remove(touch);
            // The tooltip wait starts again once the pointer rests, released, on the hovered object.
            mTooltipTime = RealTime.time + (list.size > 0 ? list.buffer[0].tooltipDelay : 1f);
        }
        EndEvent();
    }

    public static void SimulateClick(GameObject go)
    {
        SimulatePress(go, true);
        SimulatePress(go, false);
    }

    /// <summary>Selects go and types the text: into its UIInput if it has one, otherwise as OnInput(text).</summary>
    public static void SimulateType(GameObject go, string text)
    {
        BeginEvent(go);
        selectedObject = go;
        UIInput input = go != null ? go.GetComponent<UIInput>() : null;
        if (input != null) input.Insert(text);
        else Notify(go, "OnInput", text);
        EndEvent();
    }

    /// <summary>Sends OnKey(key) to the selected object (or the fall-through object).</summary>
    public static void SimulateKey(KeyCode key)
    {
        GameObject go = mSelected != null ? mSelected : fallThrough;
        BeginEvent(go);
        Notify(go, "OnKey", key);
        EndEvent();
    }

    /// <summary>OnTooltip(false) to the object showing a tooltip, if any; OnTooltip(true) is sent by Update.</summary>
    static void HideTooltip()
    {
        if (mTooltip == null) return;
        GameObject go = mTooltip;
        mTooltip = null;
        Notify(go, "OnTooltip", false);
    }

    /// <summary>
    /// The first UI camera sends the mouse wheel (the "Mouse ScrollWheel" axis) as OnScroll(delta) to the fall-through
    /// object (with no hit test, the pointer is over no widget), and OnTooltip(true) to the hovered object once it has
    /// rested there for tooltipDelay.
    /// </summary>
    void Update()
    {
        if (list.size == 0 || list.buffer[0] != this) return;
        float scroll = Input.GetAxis("Mouse ScrollWheel");
        if (scroll != 0f && fallThrough != null)
        {
            BeginEvent(null);
            Notify(fallThrough, "OnScroll", scroll);
            EndEvent();
        }
        if (mHover != null && mTooltip == null && mTooltipTime > 0f && activeTouches.Count == 0 && RealTime.time >= mTooltipTime)
        {
            mTooltip = mHover;
            mTooltipTime = 0f;
            Notify(mTooltip, "OnTooltip", true);
        }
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
