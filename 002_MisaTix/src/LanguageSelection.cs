/*
 * Fills an NGUI popup list with Localization.knownLanguages, selects the current language, and
 * writes the player's pick back to Localization.language.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Interaction/Language Selection")]
[RequireComponent(typeof(UIPopupList))]
public class LanguageSelection : MonoBehaviour
{
	private UIPopupList mList;

	private void Awake()
	{
		mList = GetComponent<UIPopupList>();
		Refresh();
	}

	private void Start()
	{
		EventDelegate.Add(mList.onChange, delegate
		{
			Localization.language = UIPopupList.current.value;
		});
	}

	public void Refresh()
	{
		// Skips the rebuild when Awake has not yet found the list or no languages are known.
		if (!(mList != null) || Localization.knownLanguages == null)
		{
			return;
		}
		mList.Clear();
		for (int i = 0; i < Localization.knownLanguages.Length; i++)
		{
			mList.items.Add(Localization.knownLanguages[i]);
		}
		mList.value = Localization.language;
	}
}
