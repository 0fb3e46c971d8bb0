// Stand-in for NGUI: UIToggle, an on/off switch; toggles in the same group (non-zero) are exclusive.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
    /// <summary>Enabled toggles.</summary>
    public static List<UIToggle> list = new List<UIToggle>();

    /// <summary>The toggle whose onChange is running.</summary>
    public static UIToggle current;

    /// <summary>Toggles sharing a non-zero group allow one of them on at a time.</summary>
    public int group = 0;

    /// <summary>Shown (alpha 1) while the toggle is on, hidden (alpha 0) while off.</summary>
    public UIWidget activeSprite;

    public bool startsActive = false;

    /// <summary>Lets the last toggle of a group be switched off.</summary>
    public bool optionCanBeNone = false;

    public List<EventDelegate> onChange = new List<EventDelegate>();

    bool mIsActive = true;
    bool mStarted;
    int mChangeEvent = -1;

    /// <summary>On or off. Before Start this is the starting state; in a group, off is refused unless optionCanBeNone.</summary>
    public bool value
    {
        get { return mStarted ? mIsActive : startsActive; }
        set
        {
            if (!mStarted) startsActive = value;
            else if (group == 0 || value || optionCanBeNone) Set(value);
        }
    }

    /// <summary>The toggle of that group that is on, if any.</summary>
    public static UIToggle GetActiveToggle(int group)
    {
        for (int i = 0; i < list.Count; ++i)
        {
            UIToggle toggle = list[i];
            if (toggle != null && toggle.group == group && toggle.mIsActive) return toggle;
        }
        return null;
    }

    void OnEnable()
    {
        if (!list.Contains(this)) list.Add(this);
    }

    void OnDisable()
    {
        list.Remove(this);
    }

    /// <summary>Takes the starting state; onChange runs for it when there are callbacks.</summary>
    void Start()
    {
        if (mStarted) return;
        if (EventDelegate.IsValid(onChange))
        {
            mIsActive = !startsActive;
            mStarted = true;
            Set(startsActive);
        }
        else
        {
            mIsActive = startsActive;
            mStarted = true;
            if (activeSprite != null) activeSprite.alpha = mIsActive ? 1f : 0f;
        }
    }

    /// <summary>A click flips the toggle, unless its value already changed during this same input event (a press handler on the object flipped it).</summary>
    void OnClick()
    {
        ApplyClick();
    }

    internal void ApplyClick()
    {
        if (enabled && (UICamera.currentTouch == null || mChangeEvent != UICamera.eventCount)) value = !value;
    }

    /// <summary>Changes the state: switches off the rest of the group, shows or hides activeSprite, runs onChange with current set.</summary>
    public void Set(bool state)
    {
        if (!mStarted)
        {
            mIsActive = state;
            startsActive = state;
            if (activeSprite != null) activeSprite.alpha = state ? 1f : 0f;
            return;
        }
        if (mIsActive == state) return;

        if (group != 0 && state)
        {
            foreach (UIToggle other in list.ToArray())
                if (other != this && other.group == group) other.Set(false);
        }

        mIsActive = state;
        mChangeEvent = UICamera.currentTouch != null ? UICamera.eventCount : -1;
        if (activeSprite != null) activeSprite.alpha = state ? 1f : 0f;

        if (current == null)
        {
            current = this;
            EventDelegate.Execute(onChange);
            current = null;
        }
    }
}
