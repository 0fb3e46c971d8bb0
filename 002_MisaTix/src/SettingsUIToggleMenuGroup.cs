/*
 * Runs a collapsible group of SettingsUIToggleMenuOption entries driven by an NGUI toggle. When
 * the toggle turns on, the group fires onSelect and plays optionsTween forward. When it turns off,
 * it fires onDeSelect, deselects every registered option and plays the tween in reverse, hiding
 * its object at the end. Options register themselves in groupOptions and route clicks through
 * selectedOption, which deselects the previous option before selecting the new one.
 */
using UnityEngine;
using System.Collections.Generic;
using AdvancedInspector;

public class SettingsUIToggleMenuGroup : MonoBehaviour
{
	public bool playTween;
	
	public List<SettingsUIToggleMenuOption> groupOptions;
	public UITweener optionsTween;

	[HideInInspector]
	public List<EventDelegate> onSelect;
	[HideInInspector]
	public List<EventDelegate> onDeSelect;
	
	public bool isActive;
	private SettingsUIToggleMenuOption _selectedOption;
	public SettingsUIToggleMenuOption selectedOption
	{
		get
		{
			return _selectedOption;
		}
		// The first assignment after a reset only selects the new option, since there is nothing
		// to deselect; assigning the option already selected does nothing.
		set
		{
			if (_selectedOption == null)
			{
				_selectedOption = value;
				_selectedOption.Select();
				return;
			}

			Debug.Log(name + " setting selected to " + selectedOption.name);

			if (_selectedOption.Equals(value))
				return;

			Debug.Log("SettingsUIToggleMenuGroup.selectedOption");
			_selectedOption.DeSelect();
			_selectedOption = value;
			_selectedOption.Select();
		}
	}
	
	/// <summary>
	/// isActive is updated after Activate or DeActivate runs, so DeActivate still sees the old
	/// state and returns early when the group was not active.
	/// </summary>
	public void OnToggleChanged()
	{
		if (UIToggle.current.value)
			Activate();
		else
			DeActivate();

		isActive = UIToggle.current.value;
	}
	
	public void Activate()
	{
		if (EventDelegate.IsValid(onSelect))
			EventDelegate.Execute(onSelect);
		
		if (optionsTween && playTween)
		{
			NGUITools.SetActiveSelf(optionsTween.gameObject, true);
			optionsTween.PlayForward();
		}
	}

	public void DeActivate()
	{
		if (!isActive)
			return;

		if (EventDelegate.IsValid(onDeSelect))
			EventDelegate.Execute(onDeSelect);

		foreach(SettingsUIToggleMenuOption o in groupOptions)
		{
			Debug.Log("SettingsUIToggleMenuGroup.DeActivate() " + o.name);
			o.DeSelect();	
		}
		_selectedOption = null;
		
		if (optionsTween && playTween)
		{
			// The one-shot handler hides the options object only if the tween is still running in
			// reverse when it finishes, so a PlayForward started meanwhile keeps it visible.
			EventDelegate.Add(optionsTween.onFinished, delegate { if (optionsTween.direction == AnimationOrTween.Direction.Reverse) NGUITools.SetActiveSelf(optionsTween.gameObject, false); }, true);
			optionsTween.PlayReverse();
		}
	}
	
	protected void OnEnable()
	{
		if ( optionsTween != null )
		{
			// Collapses the options' x and z scale to zero and hides them, so the panel starts
			// closed whenever the group is enabled.
			optionsTween.transform.localScale = new Vector3(0f, 1f, 0f);
			NGUITools.SetActiveSelf(optionsTween.gameObject, false);
		}
	}
	
	/// <summary>
	/// Leaves the group in the same closed state DeActivate produces, but without firing onDeSelect
	/// or playing the tween.
	/// </summary>
	protected void OnDisable()
	{
		foreach(SettingsUIToggleMenuOption o in groupOptions)
		{
			o.DeSelect();	
		}
		
		// Reset
		_selectedOption = null;
		
		if ( optionsTween != null )
		{
			optionsTween.ResetToBeginning();
			NGUITools.SetActiveSelf(optionsTween.gameObject, false);
		}
		
		isActive = false;
	}
}
