/*
 * Runs a group of menu options behind an NGUI toggle. Turning the toggle on fires onSelect and
 * tweens the options panel open. Turning it off fires onDeSelect, deselects every option and
 * tweens the panel closed before hiding it. The selectedOption setter keeps one option selected at
 * a time; options reach it through their own clicks.
 */
using UnityEngine;
using System.Collections.Generic;

namespace MisaTix.Unity.SettingsUI
{
	public class SettingsUIToggleMenuGroup : MonoBehaviour
	{
		public List<SettingsUIToggleMenuOption> groupOptions;
		public UITweener optionsTween;

		[HideInInspector]public List<EventDelegate> onSelect;
		[HideInInspector]public List<EventDelegate> onDeSelect;
		public bool playTween;
		public bool isActive;
		private SettingsUIToggleMenuOption _selectedOption;
		/// <summary>
		/// Setting the option that is already selected does nothing; a different one causes the old
		/// option to be deselected before the new one is selected.
		/// </summary>
		public SettingsUIToggleMenuOption selectedOption{
			get{
				return _selectedOption;
			}
			set{
				if(_selectedOption == null){
					_selectedOption = value;
					_selectedOption.Select ();
				}else{
					Debug.Log(name+" setting selected to "+selectedOption.name);
					if(!_selectedOption.Equals(value)){
						Debug.Log("SettingsUIToggleMenuGroup.selectedOption");
						_selectedOption.DeSelect ();
						_selectedOption = value;
						_selectedOption.Select ();
					}
				}
			}
		}

		public void OnToggleChanged()
		{
			// UIToggle.current is the toggle whose change NGUI is reporting, so this must be wired
			// to a toggle's change event. isActive is updated after the branch because DeActivate
			// returns early unless it still sees the old active state.
			if(UIToggle.current.value)
			{
				Activate();
			}else{
				DeActivate();
			}
			isActive = UIToggle.current.value;
		}

		public void Activate()
		{
			if (EventDelegate.IsValid (onSelect))
			{
				EventDelegate.Execute(onSelect);
			}
			if (optionsTween && playTween) {
				NGUITools.SetActiveSelf (optionsTween.gameObject, true);
				optionsTween.PlayForward ();
			}
		}

		public void DeActivate()
		{
			if (!isActive)
				return;
			
			if (EventDelegate.IsValid (onDeSelect))
			{
				EventDelegate.Execute(onDeSelect);
			}
			foreach(SettingsUIToggleMenuOption opt in groupOptions)
			{
				Debug.Log("SettingsUIToggleMenuGroup.DeActivate() "+opt.name);
				opt.DeSelect();
			}
			_selectedOption = null;
			if (playTween) {
				// The one-shot callback hides the panel only if the tween is still running in
				// reverse when it finishes, so a reopen started mid-close leaves the panel
				// visible.
				EventDelegate.Add (optionsTween.onFinished, delegate {
					if (optionsTween.direction == AnimationOrTween.Direction.Reverse)
						NGUITools.SetActiveSelf (optionsTween.gameObject, false);
				}, true);
				optionsTween.PlayReverse ();
			}
		}

		protected void OnEnable()
		{
			if (optionsTween != null) {
				// Sets the panel's x and z scale to zero and hides it, so every opening starts
				// from a closed state.
				optionsTween.transform.localScale = new Vector3 (0, 1, 0);
				NGUITools.SetActiveSelf (optionsTween.gameObject, false);
			}
		}

		protected void OnDisable()
		{
			foreach(SettingsUIToggleMenuOption opt in groupOptions)
			{
				opt.DeSelect();
			}
			_selectedOption = null;
			if(optionsTween != null){
				optionsTween.ResetToBeginning ();
				NGUITools.SetActiveSelf (optionsTween.gameObject, false);
			}
			isActive = false;
		}
	}
}
