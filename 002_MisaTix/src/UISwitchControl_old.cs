using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Example script showing how to make a UI switch control that has two states, on and off.
/// </summary>

[ExecuteInEditMode]
public class UISwitchControl_old : MonoBehaviour
{
    public bool initialState;

    public UILabel label;

    /// <summary>
    /// This tween will move the knob up and down when it's toggled.
    /// </summary>
    public TweenPosition knobTween;

    /// <summary>
    /// This tween will change the background color to indicate state.
    /// </summary>
	public TweenColor backgroundTween;

    /// <summary>
    /// Whether the checkbox is currently checked.
    /// </summary>
    bool _value;

    [HideInInspector]
    public List<EventDelegate> onChange = new List<EventDelegate>();

    public bool value
    {
        get
        {
            return _value;
        }
        set
        {
            Set(value);
        }
    }

    protected void Start()
    {
    }

    protected void Update()
    {
    }

    /// <summary>
    /// Changes the visible state of the checkbox.
    /// </summary>

    protected virtual void Set(bool state)
    {
        // If the checkbox's state doesn't change, ignore the change
        if (state == _value) return;

        // Stored before visuals and callbacks, so onChange listeners read the new state.
        _value = state;

        // When this script is in edit-mode, and the editor is not playing, we want all state changes
        // to be even and instant, for in-editor feedback.
        if (Application.isEditor && !Application.isPlaying)
        {
            Transform t = knobTween.transform;
            t.localPosition = !state ? knobTween.from : knobTween.to;
            backgroundTween.GetComponent<UISprite>().color = !state ? backgroundTween.from : backgroundTween.to;
            // Returning here means onChange is never raised from edit-time changes.
            return;
        }

        // If the game is currently running, however, we want all state changes to be eased.
        if (!gameObject.activeInHierarchy)
        {
            Transform t = knobTween.transform;
            t.localPosition = !state ? knobTween.from : knobTween.to;
            backgroundTween.GetComponent<UISprite>().color = !state ? backgroundTween.from : backgroundTween.to;
        }
        else
        {
            // Playing forward eases toward the 'to' values, backward toward 'from'.
            knobTween.Play(state);
            backgroundTween.Play(state);
        }

        // Listeners run only on a real change, since setting the same state returns early.
        if (EventDelegate.IsValid(onChange))
        {
            EventDelegate.Execute(onChange);
        }
    }

    // Toggle the 'value' to the opposite.
    protected void OnClick() { Set(!_value); }
}
