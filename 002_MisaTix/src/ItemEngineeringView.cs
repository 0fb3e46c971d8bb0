/*
 * Previews and applies item engineering for the item held in the parent ItemEngineeringDialog's
 * context. ItemEngineeringView finds that dialog on enable and shows its selected item in one
 * card. A preview tab records the operation as pending, fills in the cost and shows the item from
 * GetUpgrade in a second card; ExecuteEngineering later sends the pending type to the game state
 * and hides the dialog. Deconstruct and unbind skip the preview and are sent at once. Each card
 * fills its labels in a coroutine spread over several frames, and an inventory-change subscription
 * drops the selection once the item leaves the player's ship.
 */
using System;
using System.Collections;
using System.Text;
using Spellbook.Unity.SBUI;
using MisaTix.Library;
using MisaTix.Library.Client;
using MisaTix.Library.Client.Events;
using MisaTix.Library.Items;
using MisaTix.Unity;
using MisaTix.Unity.UI;
using UnityEngine;

[AdvancedInspector.AdvancedInspectorAttribute]
public class ItemEngineeringViewItemCard : MonoBehaviour
{
    [AdvancedInspector.InspectAttribute(1)]
    public string resourcePath = "items";
    [AdvancedInspector.InspectAttribute(0)]
    public UITexture icon;
    [AdvancedInspector.InspectAttribute(2), AdvancedInspector.ExpandableAttribute(false)]
    public UILabel title;
    [AdvancedInspector.InspectAttribute(3), AdvancedInspector.ExpandableAttribute(false)]
    public UILabel subTitle;
    [AdvancedInspector.InspectAttribute(4), AdvancedInspector.ExpandableAttribute(false)]
    public UILabel description;
    [AdvancedInspector.InspectAttribute(5), AdvancedInspector.ExpandableAttribute(false)]
    public UILabel equipPoints;
    [AdvancedInspector.InspectAttribute(6), AdvancedInspector.ExpandableAttribute(false)]
    public UILabel durability;
    [AdvancedInspector.InspectAttribute(7), AdvancedInspector.ExpandableAttribute(false)]
    public UILabel creditValue;
    [AdvancedInspector.InspectAttribute(8), AdvancedInspector.ExpandableAttribute(false)]
    public UITextList detailsTextList;

    /// <summary>
    /// Set while UpdateVisualsCoroutine is filling in the card; a coroutine that starts while it is
    /// set ends at once.
    /// </summary>
    private bool _isUpdating = false;
    /// <summary>
    /// Item currently drawn, compared by reference, so showing the same item again does not redraw;
    /// OnDisable clears it so a reactivated card redraws.
    /// </summary>
    private EquipmentItem _myItem = null;

    public void Show(EquipmentItem item)
    {
        // Activates first because Unity cannot start a coroutine on an inactive GameObject.
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

        // Clearing the flag here means an update still in progress does not block the new one.
        _isUpdating = false;
        StartCoroutine(UpdateVisualsCoroutine(item));
    }

    public void Hide()
    {
        NGUITools.SetActiveSelf(gameObject, false);
    }

    /// <summary>
    /// A null item hides the card. A new item waits a frame, reactivates, waits again, clears every
    /// field, waits for the end of the frame and then fills the icon, texts and details. It waits
    /// one more frame so the details list can lay out before its scroll bar is sized.
    /// </summary>
    private IEnumerator UpdateVisualsCoroutine(EquipmentItem item)
    {
        if (_isUpdating)
        {
            yield break;
        }

        _isUpdating = true;
        if (item == null)
        {
            // only modify object if active state changes
            if (gameObject.activeSelf)
            {
                gameObject.SetActive(false);
            }

            // Nothing is awaited on this path, so the flag is released straight away.
            _isUpdating = false;
        }
        else if (item != _myItem)
        {
            _myItem = item;
            // Yielding a plain value such as 1 resumes on the next frame.
            yield return 1;
            gameObject.SetActive(true);
            yield return 1;
            ResetVisuals();
            yield return new WaitForEndOfFrame();

            // If no texture loads, the icon stays empty because ResetVisuals cleared it above.
            LoadItemTexture(_myItem.Icon);

            var titleStr = new StringBuilder(100);
            var subTitleStr = new StringBuilder(100);
            var descriptionStr = new StringBuilder(500);

            // set title string
            _myItem.AppendName(titleStr);
            titleStr.GetNGUI();
            title.text = titleStr.ToString();

            // set sub title string
            subTitleStr.Append(_myItem.Rarity.GetMarkup());
            _myItem.AppendSubTitle(subTitleStr);
            subTitleStr.GetNGUI();
            subTitle.text = subTitleStr.ToString();

            // set descriptions string
            _myItem.AppendDescription(descriptionStr);
            descriptionStr.GetNGUI();
            description.text = descriptionStr.ToString();

            // set all labels strings
            equipPoints.text = string.Format("{0}", _myItem.EPCost);
            durability.text = string.Format("{0}%", _myItem.Durability);
            // Custom format puts a dollar sign before comma-grouped digits, e.g. 1234567 becomes
            // $1,234,567; a value of 0 prints only the dollar sign because # places print no zero.
            creditValue.text = string.Format("{0:$###,###,###}", _myItem.ActualCreditValue);

            // set details string
            var detailsString = new StringBuilder();

            // Every line of Pros gets the [g] prefix: the first through this append, the rest
            // through replacing each newline with a newline plus [g], so A\nB becomes [g]A\n[g]B.
            // Cons gets [r] the same way below.
            detailsString.AppendFormat("{0}", "[g]");
            var repStr = "\n[g]";
            detailsString.AppendLine(item.Pros.Replace("\n", repStr));

            detailsString.AppendFormat("{0}", "[r]");
            repStr = "\n[r]";
            detailsString.AppendLine(item.Cons.Replace("\n", repStr));

            detailsString.GetNGUI();
            // The scroll bar is switched on before the text is added, then kept or hidden once its
            // size is known below.
            NGUITools.SetActiveSelf(detailsTextList.scrollBar.gameObject, true);
            detailsTextList.Add(detailsString.ToString());
            // Waits a frame so the text list has laid out the new text and barSize reflects it.
            yield return 1;
            detailsTextList.scrollValue = 0.0f;
            // A bar size under 1 means the text is taller than the visible area, so the bar is
            // needed; at 1 or more it is hidden.
            if (detailsTextList.scrollBar.barSize < 1.0f)
            {
                NGUITools.SetActiveSelf(detailsTextList.scrollBar.gameObject, true);
            }
            else
            {
                NGUITools.SetActiveSelf(detailsTextList.scrollBar.gameObject, false);
            }

            _isUpdating = false;
        }
    }

    private void LoadItemTexture(ItemIcon itemIcon)
    {
        // Builds a Resources path from resourcePath and the icon's string form, so with the
        // default it is items/ plus that text; Resources.Load returns null when nothing is found
        // there.
        var resourceItemIcon = string.Format("{0}/{1}", resourcePath, itemIcon);
        var resourceIconTexture = Resources.Load<Texture2D>(resourceItemIcon);
        if (resourceIconTexture == null)
        {
            this.LogD("did not load " + resourceItemIcon);
            return;
        }

        icon.mainTexture = resourceIconTexture;
    }

    private void ResetVisuals()
    {
        // Uses Unity's object truth test, so a missing or destroyed list is skipped.
        if (detailsTextList)
        {
            detailsTextList.Clear();
        }

        title.text = string.Empty;
        subTitle.text = string.Empty;
        description.text = string.Empty;
        equipPoints.text = string.Empty;
        durability.text = string.Empty;
        creditValue.text = string.Empty;

        if (icon.mainTexture != null)
        {
            icon.mainTexture = null;
        }
    }

    /// <summary>
    /// Unity stops this object's coroutines on disable, so the flag is released here. Clearing
    /// _myItem makes the next Show redraw even for the same item, since the visuals are wiped here.
    /// </summary>
    private void OnDisable()
    {
        _isUpdating = false;
        this.LogD("ItemEngineeringViewItemCard.OnDisable() Called on - " + gameObject.name);
        _myItem = null;
        ResetVisuals();
    }
}

public class ItemEngineeringView : MonoBehaviour
{
    // ui members
    public SBUIButton execute;

    public SBUITab rankUp;

    public SBUITab rankDown;

    public SBUITab classUp;

    public SBUITab classDown;

    public SBUITab augmentRarity;

    public SBUITab repair;

    public GameObject overlay;

    public GameObject engineeringCostRoot;

    public UILabel engineeringCostLabel;

    public ItemEngineeringViewItemCard currentItemCard;

    public ItemEngineeringViewItemCard engineeredItemCard;

    /// <summary>
    /// Context of the parent dialog, set once by TryInitialize; its selectedInventoryItem is the
    /// item every operation here acts on.
    /// </summary>
    private ItemEngineeringDialogContext _dialogContext;
    /// <summary>
    /// Operation chosen by the last tab press and read by ExecuteEngineering; None after
    /// CancelEngineering.
    /// </summary>
    private EngineeringType _pendingEngineeringType;
    private ItemEngineeringDialog _dialog;

    /// <summary>
    /// True only after TryInitialize has found the parent dialog with a context; until then
    /// OnEnable keeps retrying.
    /// </summary>
    private bool _isInitialized;

    /// <summary>
    /// Each Show...Results method is the entry point for one tab and only forwards its engineering
    /// type.
    /// </summary>
    public void ShowRankUpResults()
    {
        ShowEngineeringResults(EngineeringType.RANK_UP);
    }

    public void ShowRankDownResults()
    {
        ShowEngineeringResults(EngineeringType.RANK_DOWN);
    }

    public void ShowClassUpResults()
    {
        ShowEngineeringResults(EngineeringType.CLASS_UP);
    }

    public void ShowClassDownResults()
    {
        ShowEngineeringResults(EngineeringType.CLASS_DOWN);
    }

    public void ShowRarityResults()
    {
        ShowEngineeringResults(EngineeringType.RARITY);
    }

    public void ShowRepairResults()
    {
        ShowEngineeringResults(EngineeringType.REPAIR);
    }

    public void ShowItemDetails()
    {
        // Does nothing when no item is selected.
        if (_dialogContext.selectedInventoryItem != null)
        {
	        DialogManager.ShowDialog<ItemDetailsPopup>(_dialogContext.selectedInventoryItem);
        }
    }

    /// <summary>
    /// Unlike the preview tabs, this sends the request at once, with no Execute step.
    /// </summary>
    public void RequestDeconstruct()
    {
        ShowEngineeringResults(EngineeringType.DECONSTRUCT);
    }

    /// <summary>
    /// Sends the operation recorded by ShowEngineeringResults for the selected item, then hides the
    /// whole dialog.
    /// </summary>
    public void ExecuteEngineering()
    {
        TibProxy.gameState.DoItemEngineer(_pendingEngineeringType, _dialogContext.selectedInventoryItem);
        _dialog.Hide();
    }

    /// <summary>
    /// Only forgets the pending type; the preview card, cost and Execute button stay as they are.
    /// </summary>
    public void CancelEngineering()
    {
        _pendingEngineeringType = EngineeringType.None;
    }

    public void RequistUnbind()
    {
        ShowEngineeringResults(EngineeringType.UNBIND);
    }

    /// <summary>
    /// Records the type first so ExecuteEngineering can use it. The six preview types need a
    /// selected item because they read it; they show the would-be item and its cost and reveal
    /// Execute. Deconstruct and unbind hide the cost and button and send the request directly. Any
    /// other value only changes the pending type.
    /// </summary>
    private void ShowEngineeringResults(EngineeringType engineeringType)
    {
        _pendingEngineeringType = engineeringType;
        switch (engineeringType)
        {
            case EngineeringType.REPAIR:
            case EngineeringType.RANK_UP:
            case EngineeringType.RANK_DOWN:
            case EngineeringType.CLASS_UP:
            case EngineeringType.CLASS_DOWN:
            case EngineeringType.RARITY:
                var newItem = _dialogContext.selectedInventoryItem.GetUpgrade(engineeringType);
                // Groups thousands with commas, e.g. a cost of 12500 gives 12,500 BlackDollars.
                engineeringCostLabel.text = string.Format(
                            "{0:###,###,###} BlackDollars",
                            _dialogContext.selectedInventoryItem.GetEngineeringCost(engineeringType));

                NGUITools.SetActiveSelf(engineeringCostRoot, true);
                NGUITools.SetActiveSelf(execute.gameObject, true);
                engineeredItemCard.Show(newItem);
                break;
            case EngineeringType.DECONSTRUCT:
                NGUITools.SetActiveSelf(engineeringCostRoot, false);
                NGUITools.SetActiveSelf(execute.gameObject, false);
                TibProxy.gameState.DoItemEngineer(EngineeringType.DECONSTRUCT, _dialogContext.selectedInventoryItem);
                break;
            case EngineeringType.UNBIND:
                NGUITools.SetActiveSelf(engineeringCostRoot, false);
                NGUITools.SetActiveSelf(execute.gameObject, false);
                TibProxy.gameState.DoItemEngineer(EngineeringType.UNBIND, _dialogContext.selectedInventoryItem);
                break;
        }
    }

    private void ResetButtonToggleStates()
    {
        ResetButtonToggleHack(rankUp);
        ResetButtonToggleHack(rankDown);
        ResetButtonToggleHack(classUp);
        ResetButtonToggleHack(classDown);
        ResetButtonToggleHack(augmentRarity);
        ResetButtonToggleHack(repair);

        NGUITools.SetActiveSelf(engineeringCostRoot, false);
        NGUITools.SetActiveSelf(execute.gameObject, false);
    }

    /// <summary>
    /// A selected UIToggle with optionCanBeNone false will not turn off. The tab is briefly allowed
    /// to be none while it is deselected, and the setting is then restored.
    /// </summary>
    private void ResetButtonToggleHack(SBUITab btn)
    {
        if (btn.isSelected)
        {
            var uiToggle = btn.GetComponent<UIToggle>();
            uiToggle.optionCanBeNone = true;
            btn.isSelected = false;
            uiToggle.optionCanBeNone = false;
        }
    }

    /// <summary>
    /// Returns early until initialization has supplied the context. Otherwise it shows the selected
    /// item in the current card or hides both cards; only a tab press fills the engineered card.
    /// </summary>
    public void UpdateContent()
    {
        if (_dialogContext == null)
        {
            return;
        }

        if (_dialogContext.selectedInventoryItem == null)
        {
            currentItemCard.Hide();
            engineeredItemCard.Hide();
        }
        else
        {
            currentItemCard.Show(_dialogContext.selectedInventoryItem);
        }
    }

    private void TibProxy_onInventoryChangedEvent(object sender, InventoryChangedEventArgs e)
    {
        // Reacts only to changes on the player's own ship.
        if (e.Source == TibProxy.gameState.MyShip)
        {
            NGUITools.SetActiveSelf(overlay, false);

            // hack: either there is probably a better way to do cleanup at right time or this needs to be here
            if (!e.State.MyShip.Inventory.Contains(_dialogContext.selectedInventoryItem))
            {
                // Reached when the selected item is no longer in the ship's inventory: the
                // selection is dropped and both cards and the dialog are hidden.
                _dialogContext.selectedInventoryItem = null;
                currentItemCard.Hide();
                engineeredItemCard.Hide();
                _dialog.Hide();
            }
        }
    }

    private void TryInitialize()
    {
        // Walks up the hierarchy for the owning dialog. Without that dialog or its context the
        // view stays uninitialized, and the next OnEnable tries again.
        _dialog = NGUITools.FindInParents<ItemEngineeringDialog>(gameObject);
        if (_dialog == null ||
            _dialog.dialogContext == null)
        {
            return;
        }

        _dialogContext = _dialog.dialogContext;
        NGUITools.SetActiveSelf(overlay, false);
        currentItemCard.Hide();
        engineeredItemCard.Hide();

        // Removing before adding keeps a repeated call from subscribing the handler twice.
        TibProxy.Instance.onInventoryChangedEvent -= TibProxy_onInventoryChangedEvent;
        TibProxy.Instance.onInventoryChangedEvent += TibProxy_onInventoryChangedEvent;
        _isInitialized = true;
    }

    private void OnEnable()
    {
        if (!_isInitialized)
        {
            TryInitialize();
        }

        if (_isInitialized)
        {
            // OnDisable unsubscribes, so each enable subscribes again; removing first avoids a
            // second copy right after TryInitialize has added one.
            TibProxy.Instance.onInventoryChangedEvent -= TibProxy_onInventoryChangedEvent;
            TibProxy.Instance.onInventoryChangedEvent += TibProxy_onInventoryChangedEvent;
            engineeringCostLabel.text = string.Empty;
            NGUITools.SetActiveSelf(overlay, false);
            NGUITools.SetActiveSelf(engineeringCostRoot, false);
            NGUITools.SetActiveSelf(execute.gameObject, false);
            UpdateContent();
        }
    }

    private void OnDisable()
    {
        // Leaves the view with no subscription, hidden cards, deselected tabs and hidden cost and
        // Execute controls.
        TibProxy.Instance.onInventoryChangedEvent -= TibProxy_onInventoryChangedEvent;

        NGUITools.SetActiveSelf(overlay, false);
        currentItemCard.Hide();
        engineeredItemCard.Hide();
        ResetButtonToggleStates();
    }
}
