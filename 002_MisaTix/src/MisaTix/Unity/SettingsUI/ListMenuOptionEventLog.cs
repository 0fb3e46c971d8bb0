/*
 * Shows and hides the event log page. Showing finds the settings window if none is assigned and
 * binds the data context to the account's event log filter. Hiding turns off the four filter panes
 * before deactivating the page.
 */
using UnityEngine;


namespace MisaTix.Unity.SettingsUI
{
	public class ListMenuOptionEventLog : MonoBehaviour
	{
		public SettingsWindow			window;

		public GameEventsFilterViewModel dataContext;

		public GameObject				attackFiltersRoot;
		public GameObject				chatFiltersRoot;
		public GameObject				miscFiltersRoot;
		public GameObject				unitFiltersRoot;

		GameObject						_go;

		public void Show()
		{
			if (_go == null)
				_go = gameObject;

			if (window == null)
				window = NGUITools.FindInParents<SettingsWindow>(_go);

			dataContext.Bind(window.accountSettings.EventLog);
			NGUITools.SetActiveSelf(_go, true);

		}

		public void Hide()
		{
			ResetContent();
			NGUITools.SetActiveSelf(_go, false);
		}

		public void ResetContent()
		{
			NGUITools.SetActiveSelf(attackFiltersRoot, false);
			NGUITools.SetActiveSelf(chatFiltersRoot, false);
			NGUITools.SetActiveSelf(miscFiltersRoot, false);
			NGUITools.SetActiveSelf(unitFiltersRoot, false);
		}
	}
}
