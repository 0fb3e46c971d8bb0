using Spellbook.Unity.SBUI;
using UnityEngine;

using MisaTix.Library.Items;

/// <summary>
/// Scroll view listing the items the user can select in the item select popup.
/// </summary>
[RequireComponent(typeof(UIScrollView))]
public class ItemSelectPopupItemListingScrollView : GeneralScrollViewBase<EquipmentItem, ItemSelectPopupContext>
{
    #region Serialized Fields

    /// <summary>
    /// The grid in which the items are placed.
    /// </summary>
    public UIGrid cardGrid;

    #endregion

    #region Private Fields

    private UIPanel _panel;

    private UIScrollView _scrollView;

    /// <summary>
    /// The toggle group used by the item cards of this listing.
    /// </summary>
    public int itemCardToggleGroup;

    #endregion

    #region Properties

    public int panelDepth
    {
        get { return _panel.depth; }
        set { this._panel.depth = value; }
    }


    #endregion
    #region ISelectItemViewBase Implementation

    /// <summary>
    /// Restocks the card spawn pool with appropriately customized dialog item cards
    /// </summary>
    protected override void CreateCards()
    {
        // Reading context.items refreshes its cached list, clears its change flag and skips NoDrop
        // items.
        foreach (var rItem in context.items)
        {
            var spawnedTrans = cardSpawnPool.Spawn(prefItemCard.transform);
            InitializeCard(spawnedTrans, rItem);
        }
    }

    protected override GeneralScrollViewCardBase InitializeCard(UnityEngine.Transform spawnedTrans, EquipmentItem item)
    {
        var card = spawnedTrans.GetComponent<ItemSelectPopupItemListingCard>();
        card.item = item;
        card.toggleGroup = this.itemCardToggleGroup;
        // Each click writes into the shared context. The details card polls that context every
        // frame to pick up the selection.
        card.setSelectedItem = itm => this.context.selectedItem = itm;
        return card;
    }

    protected override void OnRefreshView()
    {
        cardGrid.Reposition();        
    }

    #endregion

    #region Monobehavior Messages

    protected override void Awake()
    {
        base.Awake();
        _scrollView = GetComponent<UIScrollView>();
        _panel = _scrollView.panel;
    }

    protected override void OnEnable()
    {
        // Takes the first toggle group from 1 to 99 that has no active toggle, so these cards do
        // not act as one radio group with another open list. If every group is active, the
        // previous value stays.
        for (int i = 1; i < 100; i++)
        {
            if (UIToggle.GetActiveToggle(i) != null) continue;
            this.itemCardToggleGroup = i;
            break;
        }
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        // Returns every card to the pool. Their OnDespawned clears each item and callback.
        cardSpawnPool.DespawnAll();
    }

    #endregion
}
