/*
 * Category tabs for the engineering item list. Each Show method sets the shared context's item
 * type, refreshes the scroll view and remembers itself as the refresh action. Start builds the
 * context from the parent ItemEngineeringDialog's dialogContext and hands it to the scroll view.
 * Update re-runs the remembered Show method whenever the context reports a change, so once a tab
 * has been chosen, the list follows changes to the ship's inventory list.
 */
using System;
using UnityEngine;
using Spellbook.Unity.SBUI;
using MisaTix.Library;
using MisaTix.Library.Items;
using MisaTix.Unity;

public class EngineeringItemListingView : MonoBehaviour
{
    public EngineeringItemScrollView itemScrollView;
    
    public EngineeringItemListingViewContext viewContext { get; private set; }

    /// <summary>
    /// The last Show method called. It stays null until a tab is picked, which keeps Update from
    /// refreshing before then.
    /// </summary>
    private Action _listRefreshAction;
    
    public void ShowEngines() {
        viewContext.itemType = ItemType.Engine;
        itemScrollView.RefreshView();
        _listRefreshAction = ShowEngines;
    }

    public void ShowWeapons() {
        viewContext.itemType = ItemType.Weapon;
        itemScrollView.RefreshView();
        _listRefreshAction = ShowWeapons;
    }

    public void ShowComputers() {
        viewContext.itemType = ItemType.Computer;
        itemScrollView.RefreshView();
        _listRefreshAction = ShowComputers;
    }

    public void ShowArmor() {
        viewContext.itemType = ItemType.Armor;
        itemScrollView.RefreshView();
        _listRefreshAction = ShowArmor;
    }

    public void ShowHarvesters() {
        viewContext.itemType = ItemType.Harvester;
        itemScrollView.RefreshView();
        _listRefreshAction = ShowHarvesters;
    }

    public void ShowStorage() {
        viewContext.itemType = ItemType.Storage;
        itemScrollView.RefreshView();
        _listRefreshAction = ShowStorage;
    }

    public void ShowSpecials() {
        viewContext.itemType = ItemType.Special;
        itemScrollView.RefreshView();
        _listRefreshAction = ShowSpecials;
    }

    private void Start() {
        var itemEngineeringDlg = NGUITools.FindInParents<ItemEngineeringDialog>( this.gameObject );
        if ( !itemEngineeringDlg ) {
            this.LogD( "EngineeringItemListingView - could not find parent dialog" );
        }
        else if ( itemEngineeringDlg.dialogContext == null ) {
            this.LogD( "EngineeringItemListingView - dialog context is null" );
        }

        // The scroll view and this view share one context instance, so an item type set here is
        // what the scroll view filters on.
        viewContext = new EngineeringItemListingViewContext( itemEngineeringDlg.dialogContext );
        itemScrollView.context = viewContext;
    }

    /// <summary>
    /// Polled every frame. hasChanged also compares the inventory list reference, so replacing the
    /// ship's inventory list object triggers a refresh.
    /// </summary>
    private void Update() {
        if ( viewContext.hasChanged && _listRefreshAction != null) {
            _listRefreshAction();
        }
    }
}
