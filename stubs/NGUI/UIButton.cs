// Stand-in for NGUI: UIButton, tints its target widget by state and runs onClick when clicked while enabled.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
    public enum State
    {
        Normal,
        Hover,
        Pressed,
        Disabled,
    }

    /// <summary>The button whose onClick is running.</summary>
    public static UIButton current;

    /// <summary>Object whose widget takes the state colours; this object when unset.</summary>
    public GameObject tweenTarget;
    public Color hover = new Color(0.88f, 0.78f, 0.59f, 1f);
    public Color pressed = new Color(0.72f, 0.64f, 0.48f, 1f);
    public Color disabledColor = Color.grey;
    public List<EventDelegate> onClick = new List<EventDelegate>();

    Color mDefaultColor;
    bool mInitDone;
    bool mHovered;
    State mState = State.Normal;

    /// <summary>Clickable: the component is enabled and its collider, if any, too. Setting it switches the collider and shows the Disabled colour.</summary>
    public bool isEnabled
    {
        get
        {
            if (!enabled) return false;
            Collider col = GetComponent<Collider>();
            return col == null || col.enabled;
        }
        set
        {
            if (isEnabled == value) return;
            Collider col = GetComponent<Collider>();
            if (col != null) col.enabled = value;
            else enabled = value;
            SetState(value ? (mHovered ? State.Hover : State.Normal) : State.Disabled);
        }
    }

    UIWidget targetWidget
    {
        get
        {
            GameObject go = tweenTarget != null ? tweenTarget : gameObject;
            return go.GetComponent<UIWidget>();
        }
    }

    void Init()
    {
        if (mInitDone) return;
        mInitDone = true;
        UIWidget w = targetWidget;
        mDefaultColor = w != null ? w.color : Color.white;
    }

    public void SetState(State state)
    {
        Init();
        mState = state;
        UIWidget w = targetWidget;
        if (w == null) return;
        switch (state)
        {
            case State.Hover: w.color = hover; break;
            case State.Pressed: w.color = pressed; break;
            case State.Disabled: w.color = disabledColor; break;
            default: w.color = mDefaultColor; break;
        }
    }

    void Start()
    {
        Init();
        if (!isEnabled) SetState(State.Disabled);
    }

    void OnHover(bool isOver)
    {
        mHovered = isOver;
        if (isEnabled) SetState(isOver ? State.Hover : State.Normal);
    }

    void OnPress(bool isPressed)
    {
        if (isEnabled) SetState(isPressed ? State.Pressed : (mHovered ? State.Hover : State.Normal));
    }

    void OnClick()
    {
        if (current != null || !isEnabled) return;
        current = this;
        EventDelegate.Execute(onClick);
        current = null;
    }
}
