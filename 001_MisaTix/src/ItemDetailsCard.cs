/*
 * Renders the context's engineered item into a card: icon, title, subtitle, description, equip
 * points, durability, credit value and a scrolling list of pros and cons. Update polls the shared
 * ItemDetailsContext and redraws only when the context's lastUpdateFrame has reached the card's
 * recorded frame. Enabling and disabling both clear every field, and OnEnable zeroes the frame so
 * the first Update with a context redraws.
 */
using System.Text;
using MisaTix.Library;
using MisaTix.Library.Items;
using MisaTix.Unity;
using UnityEngine;
using ItemIcon = MisaTix.Library.Items.ItemIcon;

public class ItemDetailsCard : MonoBehaviour {
	public ItemDetailsContext dialogContext { get; set; }
	public UITexture icon;
	public UILabel title;
	public UILabel subTitle;
	public UILabel description;
	public UILabel equipPoints;
	public UILabel durability;
	public UILabel creditValue;
	public UITextList detailsTextList;

	private int _lastUpdateFrame = 0;

	private void UpdateVisuals() {
		// With no base item nothing is drawn, and the fields keep what ResetVisuals or the last
		// redraw left.
		if (dialogContext != null && dialogContext.engineeredItem != null) {
			EquipmentItem itemToDisplay = dialogContext.engineeredItem;
			LoadItemTexture(itemToDisplay.Icon);

			var titleText = new StringBuilder(100);
			var subTitleText = new StringBuilder(100);
			var descriptionText = new StringBuilder(500);
			
			itemToDisplay.AppendName(titleText);
			titleText.GetNGUI();
			title.text = titleText.ToString();
			
			subTitleText.Append(itemToDisplay.Rarity.GetMarkup());
			itemToDisplay.AppendSubTitle(subTitleText);
			subTitleText.GetNGUI();
			subTitle.text = subTitleText.ToString();
			
			itemToDisplay.AppendDescription(descriptionText);
			descriptionText.GetNGUI();
			description.text = descriptionText.ToString();

			equipPoints.text = string.Format("{0}", itemToDisplay.EPCost);
			durability.text = string.Format("{0}%", itemToDisplay.Durability);
			// Digits are grouped by commas behind a dollar sign, e.g. 1234567 becomes $1,234,567,
			// while 0 renders as just $ because every digit is optional.
			creditValue.text = string.Format ("{0:$###,###,###}", itemToDisplay.ActualCreditValue);

			var details = new StringBuilder();
			
			// pros first
			details.AppendFormat("{0}", "[g]");
			details.AppendLine(itemToDisplay.Pros.Replace("\n", "\n[g]"));

			// cons
			details.AppendFormat("{0}", "[r]");
			details.AppendLine(itemToDisplay.Cons.Replace("\n", "\n[r]"));
			details.GetNGUI();

			if (detailsTextList.scrollBar.barSize < 1) {
				NGUITools.SetActiveSelf(detailsTextList.scrollBar.gameObject, true);
			}
			else {
				NGUITools.SetActiveSelf(detailsTextList.scrollBar.gameObject, false);
			}

			detailsTextList.Clear();
			detailsTextList.Add(details.ToString());
			// Each redraw starts the list at the top.
			detailsTextList.scrollValue = 0f;
		}
	}

	private void ResetVisuals() {
		if (detailsTextList) {
			detailsTextList.Clear();   
		}
		title.text = string.Empty;
		subTitle.text = string.Empty;
		description.text = string.Empty;
		equipPoints.text = string.Empty;
		durability.text = string.Empty;
		creditValue.text = string.Empty;
		icon.mainTexture = null;
	}
	
	private void LoadItemTexture (ItemIcon itemIcon) {

		// The path is resourcePath, a slash and the icon's string form; if no texture loads, it is
		// logged and the previous icon stays.
		string path = string.Format("{0}/{1}", resourcePath, itemIcon);
		var texture = Resources.Load<Texture2D>(path);

		if (texture == null) {
			this.LogD("did not load " + path);
			return;
		}
		
		icon.mainTexture = texture;
	}


	public string resourcePath = "items";

	private void OnEnable() {
		ResetVisuals();
		_lastUpdateFrame = 0;
	}

	/// <summary>
	/// The frame is recorded after the redraw. A later change to rarity, rank or item brings
	/// lastUpdateFrame up to or past it and triggers one more redraw.
	/// </summary>
	private void Update() {
		if (dialogContext != null) {
			if (_lastUpdateFrame <= dialogContext.lastUpdateFrame) {
				UpdateVisuals();
				_lastUpdateFrame = Time.frameCount;	
			}
		}
	}

	private void OnDisable() {
		ResetVisuals();
	}
}
