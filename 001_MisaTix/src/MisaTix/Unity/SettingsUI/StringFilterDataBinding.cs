/*
 * Copies a StringFilter's text into a UIInput in BindData and copies the input back into the
 * filter only in DoDataSourceUpdate. No events are attached, so typing alone does not change the
 * data.
 */
using MisaTix.Library.Client.Settings;

namespace MisaTix.Unity.SettingsUI
{
	public class StringFilterDataBinding : DataBindingBase<StringFilter>
	{
		public UIInput stringValue;

		#region DataBindingBase<StringFilter> Implementation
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
		protected override void AddDelegates()
		{
		}
		protected override void RemoveDelegates()
		{
		}
		#endregion
	}
}
