/*
 * Settings dialog that exposes the current account and system settings objects from TibProxy and
 * saves them through its accountManager when the window hides or before it hands over to the scale
 * dialog. Resetting all settings and switching to the dev server are both wrapped in an
 * accept/decline confirmation. When debugMode is set, every save path is skipped.
 */
using UnityEngine;
using AdvancedInspector;
using MisaTix.Unity;
using MisaTix.Unity.UI;
using MisaTix.Library;
using MisaTix.Library.Client.Settings;

[AdvancedInspector]
public class SettingsWindow : DialogBase
{
#region Settings
	#region Game Settings
	[Inspect(0)]
	public bool debugMode;
	[Inspect(1)]
	public string entityListScalerAlias;
	[Inspect(2)]
	public string uiScalerAlias;
	[Inspect(3)]
	public UIToggle defaultTab;
	#endregion
	
	#region Language Settings
	#endregion
	
	#region Sound Settings
	#endregion
	
	#region Communication Settings
	#endregion
	
	#region Filter Settings
	#endregion
	
	#region Group Settings
	#endregion

	#region Data Properties
	/// <summary>
	/// Throws when TibProxy.mySettings is null instead of returning null.
	/// </summary>
	public AccountSettings accountSettings
	{
		get
		{
			if ( TibProxy.mySettings == null )
				throw new System.NullReferenceException("Trying to show SettingsDialog when TibProxy.accountManager is null.");

			return TibProxy.mySettings;
		}
	}
	
	public SystemSettings systemSettings
	{
		get
		{
			return TibProxy.accountManager.systemSettings;
		}
	}

	#endregion
	
	#region DialogBase implementation
	protected override void OnRegisterEventHandlers () {}

	protected override void OnUnRegisterEventHandlers () { }
	
	#endregion
#endregion

#region General Functions
	/// <summary>
	/// Also skipped when accountManager is null, so a call with no account loaded does nothing.
	/// </summary>
	public void SaveSettings()
	{
		if (!debugMode && TibProxy.accountManager != null)
			TibProxy.accountManager.SaveAll();
	}

	public void ResetAllSettings()
	{
		// The method group binds the current mySettings object now, so accepting later resets that
		// object even if mySettings has been replaced meanwhile.
		EventDelegate.Callback resetCallback = TibProxy.mySettings.Default;
		
		DialogManager.ShowDialog<AcceptDeclineDialog>("Reset ALL settings back to default values?", resetCallback, null);		
	}
	
	public void LogIntoDevServer()
	{
		// The dev server flag is set before disconnecting, so the following login picks it up.
		EventDelegate.Callback change = () => {
			TibProxy.Instance.SetUseDevServer(true);
			TibProxy.Instance.Disconnect("DevServer Login", true);
		};
		
		DialogManager.ShowDialog<AcceptDeclineDialog>("You will be logged out!\nYour next login will join the test server.\nTest accounts are not synced with the live server.", change, null);
	}
#endregion

#region Scale Settings
	/// <summary>
	/// Saves and closes this window before opening the scale dialog; OpenScreenSizeDialog performs
	/// the same steps.
	/// </summary>
	public void ShowUiScaleDialog()
	{
		SaveSettings();
		Hide();
		
		DialogManager.ShowDialog<UnifiedScaleDialog>(false);
	}
	
    public void OpenScreenSizeDialog()
    {
        SaveSettings();
        Hide();
        
        DialogManager.ShowDialog<UnifiedScaleDialog>(false);
    }
#endregion

#region Animation Functions
	[Inspect(100)]
	private void DoShow()
	{
		// Showing through this method turns on debugMode, so SaveSettings and OnHide stop saving
		// afterward.
		debugMode = true;
		
		defaultTab.value = true;
		
		DialogManager.ShowingDialog(this, true);
	}
		
	[Inspect(101)]
	private void DoHide()
	{
		defaultTab.value = true;
		
		DialogManager.ClosingDialog(this);
	}
	
	/// <summary>
	/// The tab is reset on every hide, so the next show opens on defaultTab.
	/// </summary>
	protected override void OnHide()
	{
		defaultTab.value = true;
		
		if (!debugMode)
			SaveSettings();
	}
	
	protected override void OnShow()
	{
		GetComponent<UIToggle>().value = true;
	}
#endregion
}
