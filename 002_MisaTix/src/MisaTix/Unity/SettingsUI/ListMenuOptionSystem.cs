/*
 * Shows the system settings page with its view model bound to both the window's system settings
 * and the account's Social settings; on hide it deactivates the page before unbinding.
 */
using UnityEngine;


namespace MisaTix.Unity.SettingsUI
{
	public class ListMenuOptionSystem : MonoBehaviour
	{
		public SettingsWindow			window;

		public SystemSettingsViewModel	dataContext;

		public void Show()
		{
			if (window == null)
				window = NGUITools.FindInParents<SettingsWindow>(gameObject);

			if (dataContext != null)
				dataContext.Bind(window.systemSettings, window.accountSettings.Social);

			NGUITools.SetActiveSelf(gameObject, true);
		}

		public void Hide()
		{
			NGUITools.SetActiveSelf(gameObject, false);

			if (dataContext != null)
				dataContext.UnBind();
		}
	}
}
