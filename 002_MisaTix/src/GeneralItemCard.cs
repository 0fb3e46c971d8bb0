/*
 * Shows one equipment item as an expandable card. UpdateVisuals fills the labels with NGUI colour
 * markup and sizes the card to fit its pros and cons text. It then places the credit row, the note
 * and the action bar against the new bottom edge, and UpdateActionBar picks the buttons that suit
 * the current view context. Clicking the card's toggle slides the action bar open or closed
 * through a TweenHeight; when it finishes opening, the parent scroll view is sprung so the card
 * stays in view. Cards are pooled, so ResetVisualState blanks everything on initialisation and on
 * despawn.
 */
using UnityEngine;
using System;
using System.Text;
using MisaTix.Library;
using MisaTix.Library.Items;
using MisaTix.Unity;
using MisaTix.Unity.UI;
using Spellbook.Unity.SBUI;

public class GeneralItemCard : EquipmentItemCardBase
{
    public UILabel title;
    public UILabel subTitle;
    public UILabel description;
    public UILabel itemPros;
    public UILabel itemCons;
    public UILabel equipPoints;
    public UILabel durability;
    public UILabel creditValue;
    public UILabel specialNote;

    public SBUIButton equip;
    public SBUIButton unequip;

    public SBUIButton toBank;
    public SBUIButton toInventory;
    public SBUIButton toAuction;
    public SBUIButton scrap;
    public SBUIButton jettison;
    public SBUIButton upgrade;

    public TweenHeight actionBarTween;
    public UIGrid actionBarGrid;
    public GameObject equippedIndicator;
    public GameObject highlightRoot;
    public int minHeight = 0;

    /// <summary>
    /// Set only by UpdateActionBar, and only for contexts that allow actions. While it is false,
    /// the toggle and tween-finished handlers do nothing, so an InventoryOther card never opens its
    /// bar.
    /// </summary>
    private bool _actionBarEnabled = false;

    public override bool isEquipped
    {
        get { return mIsEquipped; }
        // Reads item.LongName, so the item must be assigned before this is set. Equipped cards are
        // renamed with a leading underscore, so the GameObject name alone tells them apart from
        // unequipped ones.
        set
        {
            if (value)
            {
                name = "_" + item.LongName;
                NGUITools.SetActiveSelf(equippedIndicator, true);
            }
            else
            {
                name = item.LongName;
                NGUITools.SetActiveSelf(equippedIndicator, false);
            }

            mIsEquipped = value;
        }
    }

    public override void EquipItem()
    {
        TibProxy.gameState.DoItemEquip(item);
    }

    public override void UnEquipItem()
    {
        TibProxy.gameState.DoItemUnequip(item);
    }

    public override void ItemToBank()
    {
        TibProxy.gameState.DoItemToBank(item);
    }

    public override void ItemToInventory()
    {
        TibProxy.gameState.DoItemFromBank(item);
    }

    public override void JettisonItem()
    {
        TibProxy.gameState.DoItemJettison(item);
    }

    public override void UpgradeItem()
    {
        // Upgrading goes through a dialog rather than the game state, with the item as the
        // dialog's only argument.
        DialogManager.ShowDialog<ItemEngineeringDialog>(new object[] { item });
    }

    public override void BuyItem()
    {

    }

    public override void SellItem()
    {
        // Sells at the star port held in the game state's Local entry.
        TibProxy.gameState.DoItemSell(TibProxy.gameState.Local.StarPort, item);
    }

    public override void InitializeCard(EquipmentItem itm)
    {
        base.InitializeCard(itm);

        // Runs after base setup, so text, buttons, height and action bar state left over from the
        // item this pooled card last showed are cleared.
        ResetVisualState();
    }

    protected override void UpdateVisuals()
    {
        base.UpdateVisuals();

        // 500 is only an initial capacity; longer text still grows the builders.
        StringBuilder titleText = new StringBuilder(500);
        StringBuilder subTitleText = new StringBuilder(500);
        StringBuilder descriptionText = new StringBuilder(500);
        StringBuilder itemEquipedProsText = new StringBuilder(500);
        StringBuilder itemEquipedConsText = new StringBuilder(500);

        item.AppendName(titleText);
        titleText.GetNGUI();
        title.text = titleText.ToString();

        // The rarity markup opens before the subtitle, and the "[-]" after it closes that colour,
        // so only the subtitle takes it.
        subTitleText.Append(item.Rarity.GetMarkup());
        item.AppendSubTitle(subTitleText);
        subTitleText.Append("[-] ");
        subTitleText.GetNGUI();
        subTitle.text = subTitleText.ToString();

        descriptionText.Append("[d1f1ff]");
        item.AppendDescription(descriptionText);
        descriptionText.Append("[-]");
        description.text = descriptionText.ToString();

        // The item writes pros and cons into separate builders, and each is then wrapped in its
        // own colour tag. Insert at 0 puts the opening tag before text the item already wrote.
        item.AppendProsAndCons(itemEquipedProsText, itemEquipedConsText);
        itemEquipedProsText.Insert(0, "[00ff00]");
        itemEquipedConsText.Insert(0, "[ff4400]");
        itemEquipedProsText.Append("[-]");
        itemEquipedConsText.Append("[-]");

        itemPros.text = itemEquipedProsText.ToString();
        itemCons.text = itemEquipedConsText.ToString();

        // Anchors are updated now so the label positions and heights used below reflect the new
        // text.
        itemPros.UpdateAnchors();
        itemCons.UpdateAnchors();

        // Height of the credit row including its anchor margins. For a 30-high label with top
        // anchor -5 and bottom anchor 5, this is 30 + 5 + 5 = 40.
        int specialNoteHeight = creditValue.height - creditValue.topAnchor.absolute + creditValue.bottomAnchor.absolute;
        // Distance from the card origin to the bottom of each list (labels sit at negative y),
        // plus room for the credit row and 4 of padding; the taller list wins. With cons at y -200
        // and 60 high, this gives 200 + 60 + 40 + 4 = 304; pros at -200 and 40 high give 284, so
        // 304 is kept.
        int consHeight = Mathf.RoundToInt(-itemCons.transform.localPosition.y + itemCons.height + specialNoteHeight + 4);
        int prosHeight = Math.Max(Mathf.RoundToInt(-itemPros.transform.localPosition.y + itemPros.height + specialNoteHeight + 4), consHeight);

        // The card never shrinks below minHeight and gets 12 extra; with minHeight 250, the
        // example gives 304 + 12 = 316. UpdateAnchors follows so widgets anchored to the card
        // track the new height.
        mWidget.height = Math.Max(minHeight, prosHeight) + 12;
        mWidget.UpdateAnchors();

        // localCorners[3] is NGUI's bottom-right corner, so the credit row and note are lifted
        // specialNoteHeight + 12 above the new bottom edge. The credit row keeps its x, while the
        // note is put at x 0.
        creditValue.parent.transform.localPosition = new Vector3(creditValue.parent.transform.localPosition.x, mWidget.localCorners[3].y + specialNoteHeight + 12);
        specialNote.parent.transform.localPosition = new Vector3(0, mWidget.localCorners[3].y + specialNoteHeight + 12);

        // localCorners[0] is the bottom-left corner; the bar is set at the bottom edge, offset by
        // the tween's height change (to minus from).
        actionBarTween.transform.localPosition = new Vector3(actionBarTween.transform.localPosition.x, mWidget.localCorners[0].y + actionBarTween.to - actionBarTween.from);

        equipPoints.text = string.Format("{0}", item.EPCost);
        durability.text = string.Format("{0}%", item.Durability);
        creditValue.text = string.Format("${0}", item.StarPortSellValue);

        // Buttons are chosen after layout; the Bank context may also set and show the special
        // note.
        UpdateActionBar();

        // Iterating a Transform visits only its direct children, so deeper widgets rely on their
        // own anchors.
        foreach (Transform child in transform)
        {
            UIWidget widget = child.GetComponent<UIWidget>();
            if (widget)
            {
                widget.UpdateAnchors();
            }
        }
    }

    protected void UpdateActionBar()
    {
        // Starport and any other context change nothing here, which after a reset leaves every
        // button hidden and the bar disabled.
        switch (viewContext)
        {
            // In the own inventory, an equipped item offers only unequip. An unequipped one offers
            // equip, bank, scrap and jettison, plus auction when the item allows it and upgrade
            // when it is rarer than COMMON.
            case ItemViewContext.InventorySelf:
                {
                    _actionBarEnabled = true;
                    NGUITools.SetActiveSelf(equippedIndicator.gameObject, isEquipped);
                    NGUITools.SetActiveSelf(unequip.gameObject, isEquipped);
                    NGUITools.SetActiveSelf(equip.gameObject, !isEquipped);
                    NGUITools.SetActiveSelf(toBank.gameObject, !isEquipped);
                    NGUITools.SetActiveSelf(toInventory.gameObject, false);
                    NGUITools.SetActiveSelf(toAuction.gameObject, !isEquipped && item.CanAuction);
                    NGUITools.SetActiveSelf(scrap.gameObject, !isEquipped);
                    NGUITools.SetActiveSelf(jettison.gameObject, !isEquipped);
                    NGUITools.SetActiveSelf(upgrade.gameObject, !isEquipped && item.Rarity > ItemRarity.COMMON);
                    break;
                }
            // Read-only view: the equipped marker still follows the item, but every button is
            // hidden and the bar stays shut.
            case ItemViewContext.InventoryOther:
                _actionBarEnabled = false;
                NGUITools.SetActiveSelf(equippedIndicator.gameObject, isEquipped);
                NGUITools.SetActiveSelf(unequip.gameObject, false);
                NGUITools.SetActiveSelf(equip.gameObject, false);
                NGUITools.SetActiveSelf(toBank.gameObject, false);
                NGUITools.SetActiveSelf(toInventory.gameObject, false);
                NGUITools.SetActiveSelf(toAuction.gameObject, false);
                NGUITools.SetActiveSelf(scrap.gameObject, false);
                NGUITools.SetActiveSelf(jettison.gameObject, false);
                NGUITools.SetActiveSelf(upgrade.gameObject, false);
                break;
            // Banked items can go back to inventory, be scrapped or be upgraded. Auction is
            // offered unless the item is COMMON, NoDrop or not auctionable; in that case the note
            // explains why, and the note row shows only while it has text.
            case ItemViewContext.Bank:
                {
                    _actionBarEnabled = true;
                    NGUITools.SetActiveSelf(equippedIndicator.gameObject, false);
                    NGUITools.SetActiveSelf(unequip.gameObject, false);
                    NGUITools.SetActiveSelf(equip.gameObject, false);
                    NGUITools.SetActiveSelf(toBank.gameObject, false);
                    NGUITools.SetActiveSelf(toInventory.gameObject, true);
                    NGUITools.SetActiveSelf(scrap.gameObject, true);
                    NGUITools.SetActiveSelf(jettison.gameObject, false);
                    NGUITools.SetActiveSelf(upgrade.gameObject, !isEquipped && item.Rarity > ItemRarity.COMMON);
                    if (item.Rarity == ItemRarity.COMMON || item.NoDrop || !item.CanAuction)
                    {
                        NGUITools.SetActiveSelf(toAuction.gameObject, false);
                        this.LogD(name + " - setting specialNoteText");
                        specialNote.text = "ITEM CANNOT BE AUCTIONED";
                    }
                    else
                    {
                        NGUITools.SetActiveSelf(toAuction.gameObject, true);
                        specialNote.text = string.Empty;
                    }
                    NGUITools.SetActiveSelf(specialNote.parent.gameObject, !string.IsNullOrEmpty(specialNote.text));

                    break;
                }
            case ItemViewContext.Starport:
                break;
            default:
                break;
        }
    }
    protected override void OnDespawned()
    {
        // Blanks the card as it returns to the pool, so a later spawn starts clean.
        base.OnDespawned();

        ResetVisualState();
    }

    private void OnToggleChanged()
    {
        // Ignored while the component is disabled or the context disallows actions.
        if (enabled && _actionBarEnabled)
        {
            // Toggle on opens the bar; toggle off, or no current toggle, plays the tween back.
            if (UIToggle.current != null && UIToggle.current.value)
            {
                NGUITools.SetActiveSelf(actionBarTween.gameObject, true);
                // The grid is repositioned before opening because UpdateActionBar may have changed
                // which buttons are active.
                actionBarGrid.Reposition();
                actionBarTween.PlayForward();
            }
            else if (UIToggle.current == null || !UIToggle.current.value)
            {
                actionBarTween.PlayReverse();
            }
        }
    }

    private void ResetVisualState()
    {
        title.text = string.Empty;
        subTitle.text = string.Empty;
        description.text = string.Empty;

        itemPros.text = string.Empty;
        itemCons.text = string.Empty;

        equipPoints.text = string.Empty;
        durability.text = string.Empty;
        creditValue.text = string.Empty;
        specialNote.text = string.Empty;

        equip.SetState(SBUIButtonComponent.State.Normal);
        unequip.SetState(SBUIButtonComponent.State.Normal);
        toBank.SetState(SBUIButtonComponent.State.Normal);
        toInventory.SetState(SBUIButtonComponent.State.Normal);
        toAuction.SetState(SBUIButtonComponent.State.Normal);
        scrap.SetState(SBUIButtonComponent.State.Normal);
        jettison.SetState(SBUIButtonComponent.State.Normal);
        upgrade.SetState(SBUIButtonComponent.State.Normal);
        // Writes mIsEquipped directly, skipping the setter, so neither the GameObject name nor the
        // item is touched.
        mWidget.height = minHeight;
        mIsEquipped = false;

        ResetActionBarState();

        NGUITools.SetActiveSelf(highlightRoot.gameObject, false);
        NGUITools.SetActiveSelf(equippedIndicator.gameObject, false);
        NGUITools.SetActiveSelf(unequip.gameObject, false);
        NGUITools.SetActiveSelf(equip.gameObject, false);
        NGUITools.SetActiveSelf(toBank.gameObject, false);
        NGUITools.SetActiveSelf(toInventory.gameObject, false);
        NGUITools.SetActiveSelf(toAuction.gameObject, false);
        NGUITools.SetActiveSelf(scrap.gameObject, false);
        NGUITools.SetActiveSelf(jettison.gameObject, false);
        NGUITools.SetActiveSelf(upgrade.gameObject, false);
        NGUITools.SetActiveSelf(specialNote.gameObject, false);
    }

    private void ResetActionBarState()
    {
        // Cleared before the toggle is switched off, so OnToggleChanged ignores that change if it
        // fires.
        _actionBarEnabled = false;
        toggle.value = false;
        // PlayForward sets the direction forward, so ResetToBeginning snaps the tween to its start
        // value rather than its end; the bar is then hidden.
        actionBarTween.PlayForward();
        actionBarTween.ResetToBeginning();
        NGUITools.SetActiveSelf(actionBarTween.gameObject, false);
    }

    private void OnActionBarTweenFinished()
    {
        if (!enabled || !_actionBarEnabled)
        {
            return;
        }

        // if we are hiding, we're all done.
        UIScrollView scrollView = NGUITools.FindInParents<UIScrollView>(actionBarGrid.transform);
        // The card's bounds are measured in the scroll view's space so they can be compared with
        // the panel's clipping area.
        Bounds scrollViewBounds = NGUIMath.CalculateRelativeWidgetBounds(scrollView.transform, transform);
        if (actionBarTween.direction == AnimationOrTween.Direction.Reverse)
        {
            NGUITools.SetActiveSelf(actionBarTween.gameObject, false);
        }
        else
        {
            // Offset that would move those bounds inside the panel's clipping area.
            Vector3 constraintOffset = scrollView.panel.CalculateConstrainOffset(scrollViewBounds.min, scrollViewBounds.max);

            // Offsets with a squared length of 0.1 or less (under about 0.32 units) are ignored.
            // Otherwise, the panel springs to a whole-pixel position at strength 26.
            if (constraintOffset.sqrMagnitude > 0.1f)
            {
                Vector3 newPos = scrollView.transform.localPosition + constraintOffset;
                newPos.x = Mathf.Round(newPos.x);
                newPos.y = Mathf.Round(newPos.y);
                SpringPosition.Begin(scrollView.panel.gameObject, newPos, 26);
            }
        }
    }

    private void Start()
    {
        // Only equip, unequip, the toggle and the tween end are hooked up here.
        EventDelegate.Add(equip.onClick, EquipItem);
        EventDelegate.Add(unequip.onClick, UnEquipItem);
        EventDelegate.Add(toggle.onChange, OnToggleChanged);
        EventDelegate.Add(actionBarTween.onFinished, OnActionBarTweenFinished, false); // one-shot must not be set to true
    }
}
