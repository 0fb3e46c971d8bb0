/*
 * List cell that edits one StringFilter through its StringFilterDataBinding. It hands the binding
 * this cell's input, names itself after the filter text, and passes null to the controller's
 * SetFocused when the input is submitted.
 */
using UnityEngine;
using MisaTix.Library.Client.Settings;
using MisaTix.Unity.UI;

namespace MisaTix.Unity.SettingsUI
{
	[RequireComponent(typeof(StringFilterDataBinding))]
	public class StringFilterListCellView : ListCellViewBase<StringFilter, StringFilterDataBinding>
	{
		#region implemented abstract members of ListCellViewBase

		public UIInput stringInput;
		protected ListCellViewBase<StringFilter,StringFilterDataBinding> mBinding;

		protected void OnEnable()
		{
			// Awake runs before OnEnable, so a UIInput found on this object is already in
			// stringInput when it is handed to the binding.
			dataBinding.stringValue = stringInput;
		}

		protected override void OnInitialize ()
		{
			this.name = this.data.Value;
			SetMode(CellViewMode.Content);
			SetFocus(false);
			EventDelegate.Add(stringInput.onSubmit, OnSubmit);
		}

		public void OnSubmit()
		{
			mController.SetFocused(null);
		}

		protected void Awake()
		{
			if(!stringInput)
			{
				stringInput = this.GetComponent<UIInput>();
			}
		}
		#endregion
	}
}
