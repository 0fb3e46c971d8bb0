/*
 * Shows a friends list or ignore list page. Show resolves the settings window, hands the chosen
 * list from the account's Social settings to the list controller, and activates the page.
 */
using UnityEngine;


namespace MisaTix.Unity.SettingsUI
{
	public class ListMenuOptionStringFilters : MonoBehaviour
	{
		public SettingsWindow			window;

		public StringFilterCollectionType	collection;
		public StringFilterListController	listController;

		GameObject						_go;

		public void Show()
		{
			if (_go == null)
				_go = gameObject;

			if (window == null)
				window = NGUITools.FindInParents<SettingsWindow>(_go);		

			if (listController != null)
				ShowList();

			NGUITools.SetActiveSelf(_go, true);
		}

		public void Hide()
		{
			if (listController != null)
				listController.Hide();
			NGUITools.SetActiveSelf(_go, false);
		}


		/// <summary>
		/// Adds an empty entry through the list controller, which must be assigned.
		/// </summary>
		public void OnAddClicked()
		{
			listController.CreateNewCell();
		}

		void ShowList()
		{
			// Only the two enum values are handled; any other value shows nothing.
			switch(collection)
			{
			case StringFilterCollectionType.FriendsList:
				listController.Show( window.accountSettings.Social.FriendList );
				break;

			case StringFilterCollectionType.IgnoreList:
				listController.Show( window.accountSettings.Social.IgnoreList );
				break;
			}
		}


		public enum StringFilterCollectionType
		{
			FriendsList,
			IgnoreList
		}
	}
}
