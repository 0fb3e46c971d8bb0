/*
 * Dialog that shows an equipment item with pickers for rarity and rank, all tied through one
 * ItemDetailsContext made in OnAwake. OnAwake hands the context to the details card and creates
 * the rarity and rank cards, each with the same context. ProcessArgs sets the panel depths and
 * base item, and the rank grid is shown only for ranked items; hiding clears the base item.
 */
using System;
using MisaTix.Library;
using MisaTix.Library.Items;
using MisaTix.Unity;
using MisaTix.Unity.Channels;
using MisaTix.Unity.UI;
using UnityEngine;
using Action = System.Action;
using Extensions = MisaTix.Unity.Extensions;

public class ItemDetailsPopup : DialogBase {
	public ItemDetailsContext context { get; private set; }

	public int baseDepth {
		get {
			return panel.depth;
		}
		set {
			panel.depth = value;
			// Rarity panel is one above the main panel and rank panel two above, e.g. base 10
			// gives 11 and 12.
			rarityPanel.depth = panel.depth + 1;
			rankPanel.depth = rarityPanel.depth + 1;
		}
	}
	
	public UIPanel rarityPanel;
	public UIPanel rankPanel;
	public ItemDetailsCard itemDetails;
	public UIGrid rarityListingGrid;
	public UIGrid rankListingGrid;
	public ItemDetailsItemCard itemCardPrefab;
	public ItemDetailsRarityCard rarityCardPrefab;
	public ItemDetailsRankCard rankCardPrefab;

	protected override bool ProcessArgs (object[] args) {
		// Exactly one argument, an EquipmentItem, is expected; a wrong count throws.
		if (args.Length != 1) {
			throw new ArgumentException("Expected args length is 1.");
		}
		ShowAsPopupInternal(UIPanel.nextUnusedDepth, (EquipmentItem)args[0]);
		return false;
	}

	private void ShowAsPopupInternal(int basePanelDepth, EquipmentItem item) {
		baseDepth = basePanelDepth;
		context.baseItem = item;
		rankListingGrid.gameObject.SetActive(context.hasRank);
	}

	private void ShowInternal(int basePanelDepth, EquipmentItem item) {
		context.baseItem = item;
		rankListingGrid.gameObject.SetActive(context.hasRank);
		baseDepth = basePanelDepth;
		Show();
	}

	protected void SetSelectedItem(EquipmentItem item) {
		context.baseItem = item;
	}

	protected override void OnRegisterEventHandlers () {
	}

	protected override void OnUnRegisterEventHandlers () {
	}

	protected override void OnAwake () {
		panel = GetComponent<UIPanel>();
		// The context must exist before the listings are built, since each card receives it at
		// creation.
		context = new ItemDetailsContext();
		itemDetails.dialogContext = context;
		InitializeRarityListing();
		InitializeRankListing();
	}
	
	protected override void OnHide() {
		base.OnHide();

		context.baseItem = null;
	}

	private void InitializeRarityListing() {
		var rarities = Enum.GetValues(typeof(ItemRarity));
		foreach (ItemRarity rarity in rarities) {
			// NULL is skipped, so there is one card per other rarity.
			if (rarity == ItemRarity.NULL) {
				continue;
			}
			var ob = NGUITools.AddChild(rarityListingGrid.gameObject, rarityCardPrefab.gameObject); 
			var rarityCard = ob.GetComponent<ItemDetailsRarityCard>();
			rarityCard.rarity = rarity;
			rarityCard.dialogContext = context;
		}
		rarityListingGrid.Reposition();
	}

	private void InitializeRankListing() {
		// Starts at 1, so ranks run from 1 to NUMERALS.Length - 1 and index 0 gets no card.
		for (int i = 1; i < Util.NUMERALS.Length; i++) {
			var ob = NGUITools.AddChild(rankListingGrid.gameObject, rankCardPrefab.gameObject); 
			var rankCard = ob.GetComponent<ItemDetailsRankCard>();
			rankCard.rank = i;
			rankCard.dialogContext = context;
		}
		rankListingGrid.Reposition();

		var scrollView = rankListingGrid.transform.parent.GetComponent<UIScrollView>();
		scrollView.ResetPosition();
		UICenterOnChild cc = rankListingGrid.GetComponent<UICenterOnChild>();
		if (cc) {
			// Centering switches itself off once finished, leaving later scrolling to the rank
			// cards.
			cc.onFinished = () => { cc.enabled = false; };
		}
	}
}
