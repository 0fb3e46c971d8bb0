/*
 * Runs the entity list page of the settings window. While the page's GameObject is enabled, its
 * data context is bound to the account's entity list settings. The page switches between a global
 * settings pane and a sort pane for one of four columns. Show and Hide toggle the page and its
 * default tab.
 */
using UnityEngine;


namespace MisaTix.Unity.SettingsUI
{
	public class ListMenuOptionEntityLists : MonoBehaviour
	{
		public SettingsWindow			window;

		public EntityListSettingsViewModel	dataContext;

		public GameObject				globalListSettingsRoot;
		public EntityListSortController	filterSortController;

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
			dataContext.UnBind();

			NGUITools.SetActiveSelf(globalListSettingsRoot, false);
			NGUITools.SetActiveSelf(filterSortController.gameObject, false);
			NGUITools.SetActiveSelf(_go, false);

			// optionCanBeNone lets a grouped NGUI toggle switch off even when no other toggle in
			// its group is on; without it the value would stay true.
			defaultPage.optionCanBeNone = true;
			defaultPage.value = false;
		}

		public void ShowGlobalEntityListSettings()
		{
			NGUITools.SetActiveSelf(filterSortController.gameObject, false);
			NGUITools.SetActiveSelf(globalListSettingsRoot, true);
		}

		public void ShowColumnSortA()
		{
			NGUITools.SetActiveSelf(globalListSettingsRoot, false);
			// The sort panel is activated before binding so that its rows have run Awake and
			// fetched their view models by the time Bind reaches them.
			NGUITools.SetActiveSelf(filterSortController.gameObject, true);
			filterSortController.Bind(dataContext.data.ColumnA);
		}

		public void ShowColumnSortB()
		{
			NGUITools.SetActiveSelf(globalListSettingsRoot, false);
			NGUITools.SetActiveSelf(filterSortController.gameObject, true);
			filterSortController.Bind(dataContext.data.ColumnB);
		}

		public void ShowColumnSortC()
		{
			NGUITools.SetActiveSelf(globalListSettingsRoot, false);
			NGUITools.SetActiveSelf(filterSortController.gameObject, true);
			filterSortController.Bind(dataContext.data.ColumnC);
		}

		public void ShowColumnSortD()
		{
			NGUITools.SetActiveSelf(globalListSettingsRoot, false);
			NGUITools.SetActiveSelf(filterSortController.gameObject, true);
			filterSortController.Bind(dataContext.data.ColumnD);
		}

		public void ResetContent()
		{
			NGUITools.SetActiveSelf(globalListSettingsRoot, false);
			NGUITools.SetActiveSelf(filterSortController.gameObject, false);
		}

		void OnEnable()
		{
			if (_go == null)
				_go = gameObject;

			if (window == null)
				window = NGUITools.FindInParents<SettingsWindow>(_go);

			// OnEnable may run before Show, for example on a page that starts active, so it
			// resolves the window itself before binding.
			dataContext.Bind(window.accountSettings.EntityList);
		}

		void OnDisable()
		{
			if (dataContext && dataContext.isDataBound)
				dataContext.UnBind();
		}
	}
}
