/*
 * Sliding bar of action buttons for a selected equipment item. ShowActionBar stores the item and
 * an action context, activates the bar, chooses which buttons are visible for that context and
 * starts the position tween. HideActionBar runs the tween the other way, and when a reverse run
 * finishes, the bar deactivates itself. Inventory items can be equipped, banked, scrapped or
 * jettisoned; equipped items can only be unequipped; bank items can be moved to inventory or
 * scrapped; any other context shows no buttons.
 */
using System;
using System.Linq;
using UnityEngine;
using Spellbook.Unity.SBUI;
using MisaTix.Library;
using MisaTix.Library.Items;
using MisaTix.Unity;
using MisaTix.Unity.UI;

public class EquipmentItemActionBar : MonoBehaviour
{
    public UIGrid buttonGrid;
    public SBUIButton equip;
    public SBUIButton unequip;
    public SBUIButton toBank;
    public SBUIButton toInventory;
    public SBUIButton toAuction;
    public SBUIButton scrap;
    public SBUIButton jettison;
    public SBUIButton upgrade;
    public TweenPosition tweener;

    private bool _itemIsEquipped;
    private EquipmentItemActionContext _actionContext;
    private EquipmentItem _item;

    public void ShowActionBar( EquipmentItem item, EquipmentItemActionContext actionContext ) {
        _item = item;
        _actionContext = actionContext;
        // The bar was deactivated when it last slid out, so it is activated before it slides in.
        NGUITools.SetActiveSelf( tweener.gameObject, true );
        UpdateActionButtons();

        // While a tween is running, its direction is flipped. A negative amountPerDelta means it
        // is playing in reverse, so it is played forward; otherwise it is played in reverse. Only
        // an idle tween is simply played forward.
        if ( tweener.enabled ) {
            if ( tweener.amountPerDelta < 0.0f ) {
                tweener.PlayForward();
            }
            else {
                tweener.PlayReverse();
            }
        }
        else {
            tweener.PlayForward();
        }
    }

    public void HideActionBar() {
        // Uses the same flip rule while a tween runs. An idle tween plays in reverse, and that run
        // ends with OnActionBarTweenFinished deactivating the bar.
        if ( tweener.enabled ) {
            if ( tweener.amountPerDelta < 0.0f ) {
                tweener.PlayForward();
            }
            else {
                tweener.PlayReverse();
            }
        }
        else {
            tweener.PlayReverse();
        }
    }

    private void UpdateActionButtons() {
        if ( ( TibProxy.gameState != null ) &&
             ( TibProxy.gameState.MyShip != null ) && ( _item != null ) ) {
            TibProxy.gameState.MyShip.GetEquippedItem( _item.Type );
        }

        switch ( _actionContext ) {
            case EquipmentItemActionContext.InventorySelf:
                NGUITools.SetActiveSelf( unequip.gameObject, false );
                NGUITools.SetActiveSelf( equip.gameObject, true );
                NGUITools.SetActiveSelf( toBank.gameObject, true );
                NGUITools.SetActiveSelf( toInventory.gameObject, false );
                // Auction is offered only for items that are not NoDrop and are marked CanAuction.
                NGUITools.SetActiveSelf( toAuction.gameObject, ( !_item.NoDrop && _item.CanAuction ) );
                NGUITools.SetActiveSelf( scrap.gameObject, true );
                NGUITools.SetActiveSelf( jettison.gameObject, true );
                // Upgrade appears only for rarities whose enum value is above COMMON.
                NGUITools.SetActiveSelf( upgrade.gameObject, (int)_item.Rarity > (int)ItemRarity.COMMON );
                break;
            case EquipmentItemActionContext.EquippedSelf:
                NGUITools.SetActiveSelf( unequip.gameObject, true );
                NGUITools.SetActiveSelf( equip.gameObject, false );
                NGUITools.SetActiveSelf( toBank.gameObject, false );
                NGUITools.SetActiveSelf( toInventory.gameObject, false );
                NGUITools.SetActiveSelf( toAuction.gameObject, false );
                NGUITools.SetActiveSelf( scrap.gameObject, false );
                NGUITools.SetActiveSelf( jettison.gameObject, false );
                NGUITools.SetActiveSelf( upgrade.gameObject, false );
                break;
            case EquipmentItemActionContext.Bank:
                NGUITools.SetActiveSelf( unequip.gameObject, false );
                NGUITools.SetActiveSelf( equip.gameObject, false );
                NGUITools.SetActiveSelf( toBank.gameObject, false );
                NGUITools.SetActiveSelf( toInventory.gameObject, true );
                NGUITools.SetActiveSelf( toAuction.gameObject, ( !_item.NoDrop && _item.CanAuction ) );
                NGUITools.SetActiveSelf( scrap.gameObject, true );
                NGUITools.SetActiveSelf( jettison.gameObject, false ); // you cannot jettison from the bank
                NGUITools.SetActiveSelf( upgrade.gameObject, (int)_item.Rarity > (int)ItemRarity.COMMON );
                break;
            default:
                // An unrecognised context resets every button to Normal and hides all of them.
                ResetActionButtons();
                break;
        }

        // Re-lays out the grid after the buttons are toggled, so its positions match the current
        // set of buttons.
        buttonGrid.Reposition();
    }

    private void ResetActionButtons() {
        equip.SetState( SBUIButtonComponent.State.Normal );
        unequip.SetState( SBUIButtonComponent.State.Normal );
        toBank.SetState( SBUIButtonComponent.State.Normal );
        toInventory.SetState( SBUIButtonComponent.State.Normal );
        toAuction.SetState( SBUIButtonComponent.State.Normal );
        scrap.SetState( SBUIButtonComponent.State.Normal );
        jettison.SetState( SBUIButtonComponent.State.Normal );
        upgrade.SetState( SBUIButtonComponent.State.Normal );

        NGUITools.SetActiveSelf( unequip.gameObject, false );
        NGUITools.SetActiveSelf( equip.gameObject, false );
        NGUITools.SetActiveSelf( toBank.gameObject, false );
        NGUITools.SetActiveSelf( toInventory.gameObject, false );
        NGUITools.SetActiveSelf( toAuction.gameObject, false );
        NGUITools.SetActiveSelf( scrap.gameObject, false );
        NGUITools.SetActiveSelf( jettison.gameObject, false );
        NGUITools.SetActiveSelf( upgrade.gameObject, false );
    }

    private void ResetTweener() {
        // Forces the forward direction first, so ResetToBeginning snaps the bar to the start
        // position of the forward run.
        tweener.PlayForward();
        tweener.ResetToBeginning();
    }

    private void OnActionBarTweenFinished() {
        // Only a reverse (hide) run deactivates the bar. ShowActionBar reactivates it before
        // sliding it back in.
        if ( tweener.direction == AnimationOrTween.Direction.Reverse ) {
            NGUITools.SetActiveSelf( tweener.gameObject, false );
        }
    }

    private void Start() {
        // Falls back to a TweenPosition on this object when none was assigned in the inspector.
        if ( tweener == null ) {
            tweener = gameObject.GetComponent<TweenPosition>();
        }
    }
}
