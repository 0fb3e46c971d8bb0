/*
 * Keeps a UISwitchControl's value and the editable bool field in sync both ways each frame, counts
 * onChange callbacks into a text field, and shows or hides the control's object to match
 * isEnabled.
 */
using System;
using UnityEngine;
using MisaTix.Unity.UI;

public class UISwitchControlTest : MonoBehaviour
{
    public UISwitchControl testObject;
    public string callbackResult;
    public bool value;
    public bool isEnabled = true;

    private int _callbackCount = 0;
    private bool _prevValue = false;

    public void OnValueChanged()
    {
        callbackResult = String.Format("called {0} times", ++_callbackCount);
    }

	// Use this for initialization
	protected void Start()
	{
        EventDelegate.Add(testObject.onChange, OnValueChanged);
        _prevValue = value;
	}
	
	// Update is called once per frame
	protected void Update()
	{
        if (testObject != null)
        {
            // A change on the control wins: the field is pushed to the control only when the
            // control's value matches the last synced value.
            if (testObject.value != _prevValue)
            {
                _prevValue = testObject.value;
                value = _prevValue;
            } else if (value != _prevValue)
            {
                _prevValue = value;
                testObject.value = value;
            }
            NGUITools.SetActiveSelf(testObject.gameObject, isEnabled);
        }
    }
}
