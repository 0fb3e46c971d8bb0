/*
 * Runs the social settings page, where one GameEventsFilterViewModel is rebound to the filter of
 * whichever chat window the user picks. Each Bind...ChatWindowSettings method hides all four
 * filter panes and binds the shared view model to that window's filter from the account's Social
 * settings. Show and Hide reset the panes, toggle the page and set its default tab.
 */
using UnityEngine;


namespace MisaTix.Unity.SettingsUI
{
	public class ListMenuOptionSocial : MonoBehaviour
	{
		public SettingsWindow			window;

		public GameEventsFilterViewModel dataContext;

		public GameObject				attackFiltersRoot;
		public GameObject				chatFiltersRoot;
		public GameObject				miscFiltersRoot;
		public GameObject				unitFiltersRoot;

		GameObject						_go;

		public UIToggle					defaultPage;

		public void Show()
		{
			if (_go == null)
				_go = gameObject;

			if (window == null)
				window = NGUITools.FindInParents<SettingsWindow>(_go);

			ResetContent();

			NGUITools.SetActiveSelf(_go, true);
			defaultPage.value = true;
		}

		public void Hide()
		{
			ResetContent();

			NGUITools.SetActiveSelf(_go, false);
			// Needed so the grouped toggle can be switched off; without it NGUI keeps it on.
			defaultPage.optionCanBeNone = true;
			defaultPage.value = false;
		}

		public void ResetContent()
		{
			NGUITools.SetActiveSelf(attackFiltersRoot, false);
			NGUITools.SetActiveSelf(chatFiltersRoot, false);
			NGUITools.SetActiveSelf(miscFiltersRoot, false);
			NGUITools.SetActiveSelf(unitFiltersRoot, false);
		}

		/// <summary>
		/// Reads window, which Show fills in, so this needs Show to have run or window to be
		/// assigned; a missing view model is skipped.
		/// </summary>
		public void BindUniverseChatWindowSettings()
		{
			ResetContent ();
			if (dataContext != null)
				dataContext.Bind(window.accountSettings.Social.UniverseChat);
		}

		public void BindServerChatWindowSettings()
		{ 
			ResetContent ();
			if (dataContext != null)
				dataContext.Bind(window.accountSettings.Social.ServerChat);
		}

		public void BindSectorChatWindowSettings()
		{
			ResetContent ();
			if (dataContext != null)
				dataContext.Bind(window.accountSettings.Social.SectorChat);
		}

		public void BindCorpChatWindowSettings()
		{
			ResetContent ();
			if (dataContext != null)
				dataContext.Bind(window.accountSettings.Social.CorpChat);
		}

		public void BindAllianceChatWindowSettings()
		{
			ResetContent ();
			if (dataContext != null)
				dataContext.Bind(window.accountSettings.Social.AllianceChat);
		}

		public void BindMarketChatWindowSettings()
		{
			ResetContent ();
			if (dataContext != null)
				dataContext.Bind(window.accountSettings.Social.MarketChat);
		}

		public void BindEventsChatWindowSettings()
		{
			ResetContent ();
			if (dataContext != null)
				dataContext.Bind(window.accountSettings.Social.EventsChat);
		}
	}
}
