/*
 * Binds a StringFilter's Value to a UIInput: BindData copies the model into the field and
 * DoDataSourceUpdate copies it back. No change callbacks exist, so the model changes only when
 * DoDataSourceUpdate runs.
 */
using UnityEngine;
using MisaTix.Unity.UI;
using MisaTix.Unity;
using MisaTix.Library.Client.Settings;

public class StringFilterDataBinding : DataBindingBase<StringFilter>
{
	public UIInput stringValue;
	
	protected override void BindData()
	{
		stringValue.value = mData.Value;
	}
	
	protected override void DoDataSourceUpdate()
	{
		mData.Value = stringValue.value;
	}
	
	protected override void UnBindData()
	{
		
	}

	protected override void AddDelegates ()
	{
		
	}

	protected override void RemoveDelegates ()
	{
		
	}
}
