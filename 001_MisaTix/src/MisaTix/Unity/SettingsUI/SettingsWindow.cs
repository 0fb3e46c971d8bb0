/*
 * Settings dialog that saves account data through the proxy's account manager when it is hidden.
 * It also offers confirm dialogs to reset every setting or to switch to the development server.
 * debugMode, set by the inspector Show button, skips all saving.
 */
using UnityEngine;
using MisaTix.Unity.UI;
using Protocol = MisaTix.Unity.TibProxy;
using MisaTix.Library.Events;
using MisaTix.Library.Client.Settings;

using AdvancedInspector;

namespace MisaTix.Unity.SettingsUI
{
	[AdvancedInspector]
	public class SettingsWindow : DialogBase
	{
		[Inspect(0)]
		public bool debugMode;
		[Inspect(1)]
		public string 	entityListScalerAlias;
		[Inspect(2)]
		public string 	uiScalerAlias;
		[Inspect(3)]
		public UIToggle	defaultTab;

		public AccountSettings accountSettings
		{
			get
			{
				// Throws instead of returning null, so callers never receive a missing settings
				// object.
				if(Protocol.mySettings == null)
				{
					throw new System.NullReferenceException("Trying to show SettingsDialog when TibProxy.accountManager is null.");
				}
				return Protocol.mySettings;
			}
		}
		public SystemSettings systemSettings
		{
			get
			{
				return Protocol.accountManager.systemSettings;
			}
		}

		protected override void OnRegisterEventHandlers()
		{
		}

		protected override void OnUnRegisterEventHandlers()
		{
		}

		public void SaveSettings()
		{
			if(debugMode != true)
			{
				if(Protocol.accountManager != null)
				{
					Protocol.accountManager.SaveAll ();
				}
			}
		}

		public void ResetAllSettings()
		{
			// The method group binds to the current mySettings now, so accepting the dialog resets
			// that object even if the property later returns another.
			EventDelegate.Callback resetCallback = Protocol.mySettings.Default;
			DialogManager.ShowDialog<AcceptDeclineDialog>("Reset ALL settings back to default values?", resetCallback, null);
		}

		public void LogIntoDevServer()
		{
			// The dev-server flag is set before Disconnect, so it is in place for the next login
			// that the dialog text announces.
			EventDelegate.Callback disconnectCallback = delegate 
			{
				TibProxy.Instance.SetUseDevServer(true);
				TibProxy.Instance.Disconnect("DevServer Login",true);
			};

			DialogManager.ShowDialog <AcceptDeclineDialog>(
				"You will be logged out!\nYour next login will join the test server.\nTest accounts are not synced with the live server.", disconnectCallback, null);
		}

		public void ShowUiScaleDialog ()
		{
			// Settings are saved before the window hides and the scale dialog opens; both scale
			// buttons run the same steps.
			SaveSettings ();
			Hide ();
			DialogManager.ShowDialog<UnifiedScaleDialog> (false);
		}

		public void OpenScreenSizeDialog ()
		{
			SaveSettings ();
			Hide ();
			DialogManager.ShowDialog<UnifiedScaleDialog> (false);
		}

		#region DEBUG BUTTONS

		[Inspect(100)]
		private void DoShow()
		{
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
		protected override void OnHide()
		{
			defaultTab.value = true;
			if(!debugMode){
				SaveSettings ();
			}
		}
		protected override void OnShow()
		{
			GetComponent<UIToggle> ().value = true;
		}
		#endregion
	}
}
