/*
 * List cell for one StringFilter. It points its StringFilterDataBinding at its input field, names
 * itself after the filter text, and on submit clears the list controller's focus.
 */
using UnityEngine;
using MisaTix.Library.Client.Settings;

[RequireComponent(typeof(StringFilterDataBinding))]
public class StringFilterListCellView : ListCellViewBase<StringFilter, StringFilterDataBinding> 
{
	public UIInput stringInput;
	
	protected ListCellViewBase<StringFilter, StringFilterDataBinding> mBinding;
	
	protected void OnEnable()
	{
		dataBinding.stringValue = stringInput;
	}
	
	protected override void OnInitialize()
	{
		name = data.Value;
		
		SetMode(CellViewMode.Content);
        SetFocus(false);

        EventDelegate.Add(stringInput.onSubmit, OnSubmit);
	}
	
	public void OnSubmit()
	{
        mController.SetFocused(null);
	}
	
	/// <summary>
	/// Awake runs before OnEnable, so this fallback is in place before OnEnable hands stringInput
	/// to the binding.
	/// </summary>
	protected void Awake()
	{
		if (!stringInput)
			stringInput = GetComponent<UIInput>();
	}
}
