/*
 * A dialog that shows one equipment item, a row of rarity cards and a list of rank cards. OnAwake
 * creates a single ItemDetailsContext and hands it to the details card and to each rarity and rank
 * card it builds once. Item cards reach it through the context property. ProcessArgs takes the
 * item, places the panels above those already in use, and hides the rank list for types without
 * ranks. OnHide clears the item.
 */
using System;

using MisaTix.Library;
using MisaTix.Library.Items;
using MisaTix.Unity;
using MisaTix.Unity.UI;

using Spellbook.Unity.SBUI;

using UnityEngine;

public class ItemDetailsPopup : DialogBase
{
    public UIPanel rarityPanel;
    public UIPanel rankPanel;
    public ItemDetailsCard itemDetails;
    public UIGrid rarityListingGrid;
    public UIGrid rankListingGrid;
    public ItemDetailsItemCard itemCardPrefab;
    public ItemDetailsRarityCard rarityCardPrefab;
    public ItemDetailsRankCard rankCardPrefab;

    public ItemDetailsContext context { get; private set; }

    /// <summary>
    /// Keeps the rarity and rank panels drawn above the main panel. For example, a depth of 10
    /// gives 11 and 12.
    /// </summary>
    public int baseDepth { 
        get {
            return panel.depth;
        } 
        set {
            panel.depth = value;
            rarityPanel.depth = panel.depth + 1;
            rankPanel.depth = rarityPanel.depth + 1;
        }
    }

    /// <summary>
    /// Exactly one argument is accepted, and it must be an EquipmentItem or the cast throws.
    /// </summary>
    override protected bool ProcessArgs(object[] args) {
        if (args.Length != 1)
            throw new ArgumentException("Expected args length is 1.");

        ShowAsPopupInternal(UIPanel.nextUnusedDepth, (EquipmentItem)args[0]);
        return false;
    }

    void ShowAsPopupInternal(int basePanelDepth, EquipmentItem item) {
        baseDepth = basePanelDepth;
        context.baseItem = item;
        // The rank list's visibility follows hasRank, which is only up to date after baseItem has
        // been assigned on the line before.
        rankListingGrid.gameObject.SetActive(context.hasRank);
    }

    /// <summary>
    /// Same as ShowAsPopupInternal, except that the item is set before the depth and the dialog is
    /// then shown.
    /// </summary>
    void ShowInternal(int basePanelDepth, EquipmentItem item) {
        context.baseItem = item;
        rankListingGrid.gameObject.SetActive(context.hasRank);

        baseDepth = basePanelDepth;
        Show();
    }

    protected void SetSelectedItem(EquipmentItem item) {
        context.baseItem = item;
    }

    protected override void OnRegisterEventHandlers()
    {
        
    }

    protected override void OnUnRegisterEventHandlers()
    {
        
    }

    protected override void OnAwake()
    {
        panel = GetComponent<UIPanel>();
        // Created before the listings are built so every card receives this same instance.
        context = new ItemDetailsContext();
        itemDetails.dialogContext = context;

        InitializeRarityListing();
        InitializeRankListing();
    }

    protected override void OnHide() {
        base.OnHide();
        // Clearing the item also clears hasRank, so rank cards drop their highlight on their next
        // Update.
        context.baseItem = null;
    }

    private void InitializeRarityListing() {
        var rarityValues = Enum.GetValues(typeof(ItemRarity));
        foreach (var rarity in rarityValues) {
            // Skips the rarity whose value is sbyte.MinValue.
            if ((int)rarity == sbyte.MinValue)
                continue;
            var card = NGUITools.AddChild(rarityListingGrid.gameObject, rarityCardPrefab.gameObject);
            var cardComponent = card.GetComponent<ItemDetailsRarityCard>();
            cardComponent.rarity = (ItemRarity)rarity;
            cardComponent.dialogContext = context;
        }
        rarityListingGrid.Reposition();
    }

    private void InitializeRankListing() {
        // One card per NUMERALS entry after index 0. For example, 11 entries give ranks 1 to 10.
        for (int rank = 1; rank < Util.NUMERALS.Length; ++rank) {
            var card = NGUITools.AddChild(rankListingGrid.gameObject, rankCardPrefab.gameObject);
            var cardComponent = card.GetComponent<ItemDetailsRankCard>();
            cardComponent.rank = rank;
            cardComponent.dialogContext = context;
        }
        rankListingGrid.Reposition();
        // Called after Reposition so the scroll view measures the grid in its final layout.
        rankListingGrid.transform.parent.GetComponent<UIScrollView>().ResetPosition();

        var cc = rankListingGrid.GetComponent<UICenterOnChild>();
        if (cc) {
            // After its first centering the component disables itself; later scrolling is driven
            // by each rank card's ScrollToSelected.
            cc.onFinished = () => { 
                cc.enabled = false; 
            };
        }
    }
}
