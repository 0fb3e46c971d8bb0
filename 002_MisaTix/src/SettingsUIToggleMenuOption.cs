/*
 * Represents one entry in a SettingsUIToggleMenuGroup. Selecting it sets isSelected, fires
 * onSelect and activates every GameObject in activate, and deselecting reverses this. Clicks go
 * through the parent group's selectedOption, so the previously selected option is deselected
 * first.
 */
using UnityEngine;
using System.Collections.Generic;

public class SettingsUIToggleMenuOption : MonoBehaviour
{
    public SettingsUIToggleMenuGroup parentGroup;

	public List<GameObject> activate;
	[HideInInspector]
	public List<EventDelegate> onSelect;
	[HideInInspector]
	public List<EventDelegate> onDeSelect;
	
	public bool isSelected = false;

	public void Select()
	{
		isSelected = true;
		
        if (EventDelegate.IsValid(onSelect))
            EventDelegate.Execute(onSelect);
		
        foreach(GameObject g in activate)
		{
			NGUITools.SetActiveSelf(g, true);
		}
	}
	
	public void DeSelect()
	{
		isSelected = false; 

        if (EventDelegate.IsValid(onDeSelect))
			EventDelegate.Execute(onDeSelect);
		
		foreach(GameObject g in activate)
		{
			NGUITools.SetActiveSelf(g, false);
		}
	}
	
	/// <summary>
	/// A click on the selected option is ignored; without a parent group, nothing is selected.
	/// </summary>
	public void OnClick()
	{
		if (isSelected)
			return;

		Debug.Log("SettingsUIToggleMenuOption.OnClick() - " + name);
		
        if ( parentGroup != null )
            parentGroup.selectedOption = this;
	}

    /// <summary>
    /// Looks up the nearest group in the parent chain when none is assigned, then registers in
    /// groupOptions so the group's DeActivate and OnDisable reach this option.
    /// </summary>
    protected void Awake()
    {
        if (parentGroup == null)
            parentGroup = NGUITools.FindInParents<SettingsUIToggleMenuGroup>(gameObject);
            
        if (parentGroup != null )
        {
            parentGroup.groupOptions.Add(this);
        }
    }

    protected void OnEnable()
    {
    }

	protected void Start() {}
	
	protected void OnDisable()
	{
		DeSelect();
	}
}
