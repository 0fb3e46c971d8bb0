/*
 * One option in a toggle menu group. Select and DeSelect set isSelected, fire the matching event
 * list, and show or hide the activate objects. A click is routed through the parent group, which
 * deselects the previous option first.
 */
using UnityEngine;
using System.Collections.Generic;

namespace MisaTix.Unity.SettingsUI
{
	public class SettingsUIToggleMenuOption : MonoBehaviour
	{
		public SettingsUIToggleMenuGroup parentGroup;
		public List<GameObject> activate;
		[HideInInspector]public List<EventDelegate> onSelect;
		[HideInInspector]public List<EventDelegate> onDeSelect;
		public bool isSelected;

		public void Select()
		{
			isSelected = true;
			if (EventDelegate.IsValid (onSelect))
			{
				EventDelegate.Execute(onSelect);
			}
			foreach(GameObject obj in activate)
			{
				NGUITools.SetActiveSelf(obj,true);
			}
		}

		public void DeSelect()
		{
			isSelected = false;
			if (EventDelegate.IsValid (onDeSelect))
			{
				EventDelegate.Execute(onDeSelect);
			}
			foreach(GameObject obj in activate)
			{
				NGUITools.SetActiveSelf(obj,false);
			}
		}

		/// <summary>
		/// Clicks on an option that is already selected, or on one with no parent group, change
		/// nothing.
		/// </summary>
		public void OnClick()
		{
			if(!isSelected)
			{
				Debug.Log("SettingsUIToggleMenuOption.OnClick() - "+name);
				if(parentGroup != null){
					parentGroup.selectedOption = this;
				}
			}
		}

		protected void Awake()
		{
			// Awake adds this option to the group's list, which the group walks to deselect every
			// option.
			if(parentGroup == null)
				parentGroup = NGUITools.FindInParents<SettingsUIToggleMenuGroup>(gameObject);
			if(parentGroup != null){
				parentGroup.groupOptions.Add(this);
			}
		}
		protected void OnEnable()
		{
		}
		protected void Start()
		{
		}
		protected void OnDisable()
		{
			DeSelect();
		}
	}
}
