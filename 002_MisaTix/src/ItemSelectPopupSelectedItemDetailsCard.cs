/*
 * Shows the details of whichever item is selected in the enclosing ItemSelectPopup, or a
 * not-selected message when none is. Start finds the popup's context after one frame. A coroutine
 * then polls context.selectedItem every frame and calls Show only when the reference changes. Show
 * switches between the message and the details root, and UpdateVisuals fills the labels, icon and
 * pros/cons list. OnEnable restarts the polling after the first Start, and OnDisable clears the
 * guard flag so that the restart can happen.
 */
using System.Collections;
using System.Text;
using MisaTix.Library.Items;
using UnityEngine;
using MisaTix.Unity;
using Markup = MisaTix.Library.Markup;

/// <summary>
/// View a card for the ItemSelectPopup which details a selected item.
/// </summary>
public class ItemSelectPopupSelectedItemDetailsCard : MonoBehaviour
{
    #region Serialized Fields

    public UITexture icon;
    public UILabel notSelectedMessage;
    public GameObject itemDetailsRoot;
    public UILabel title;
    public UILabel subTitle;
    public UILabel description;
    public UILabel equipPoints;
    public UILabel durability;
    public UILabel creditValue;

    public UITextList detailsTextList;

    public string resourcePath = "items";

    #endregion


    #region Private Fields

    private ItemSelectPopupContext _itemSelectPopupContext;

    private bool _isInitialized;
    private bool _isStarted;

    /// <summary>
    /// This is the last item shown; the polling loop compares it with the context's selection to
    /// decide whether to redraw.
    /// </summary>
    private EquipmentItem _backingItem;

    #endregion

    #region Monobehavior Messages

    private IEnumerator Start()
    {
        this.Show(null);
        // Yielding an integer waits one frame, so the parent lookup runs only after that frame.
        yield return 1;
        TryInitialize();

        _isStarted = true;

        if (_isInitialized)
        {
            StartCoroutine(UpdateCardCoroutine());
        }
    }

    void OnEnable()
    {
        // Before Start has run nothing happens here, because Start does the first lookup and
        // starts the loop itself.
        if (_isStarted)
        {
            if (!_isInitialized)
            {
                TryInitialize();
            }

            if (_isInitialized)
            {
                this.Show(null);
                StartCoroutine(UpdateCardCoroutine());
            }
        }
    }

    void OnDisable()
    {
        _isUpdating = false;
    }

    #endregion

    #region Show / Hide

    private void Show(EquipmentItem item)
    {
        _backingItem = item;
        if (item == null)
        {
            if (!notSelectedMessage.gameObject.activeSelf)
            {
                notSelectedMessage.gameObject.SetActive(true);
            }

            if (itemDetailsRoot.gameObject.activeSelf)
            {
                itemDetailsRoot.gameObject.SetActive(false);
            }

            // Scrolls the pros/cons list back to its top, so the next item opens at the start.
            detailsTextList.scrollValue = 0f;

            return;
        }

        if (notSelectedMessage.gameObject.activeSelf)
        {
            notSelectedMessage.gameObject.SetActive(false);
        }

        if (!itemDetailsRoot.gameObject.activeSelf)
        {
            itemDetailsRoot.gameObject.SetActive(true);
        }

        UpdateVisuals(item);
    }


    private void UpdateVisuals(EquipmentItem item)
    {
        if (item == null)
        {
            NGUITools.SetActiveSelf(this.gameObject, false);
            return;
        }

        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

        LoadItemTexture(item.Icon);

        var sbTitle = new StringBuilder(100);
        var sbSubtitle = new StringBuilder(100);
        var sbDescription = new StringBuilder(500);

        #region Populate & Show Card Stringbuilders

        item.AppendName(sbTitle);
        Markup.GetNGUI(sbTitle);
        title.text = sbTitle.ToString();

        sbSubtitle.Append(item.Rarity.GetMarkup());

        item.AppendSubTitle(sbSubtitle);
        Markup.GetNGUI(sbSubtitle);
        subTitle.text = sbSubtitle.ToString();

        item.AppendDescription(sbDescription);
        Markup.GetNGUI(sbDescription);
        description.text = sbDescription.ToString();

        equipPoints.text = string.Format("{0}", item.EPCost);

        durability.text = string.Format("{0}%", item.Durability);

        // The custom format puts a dollar sign before thousand-grouped digits, so 1234567 gives
        // "$1,234,567". Zero prints just "$", because # shows no digit for it.
        creditValue.text = string.Format("{0:$###,###,###}", item.ActualCreditValue);
        #endregion

        #region Configure details scroll list


        var sbDetails = new StringBuilder();

        detailsTextList.Clear();

        // Each pros line starts with the [g] tag and each cons line with [r]. The first line gets
        // its tag here and later lines get it from the newline replacement, so Pros "A\nB" becomes
        // "[g]A\n[g]B" followed by a line break.
        sbDetails.AppendFormat("{0}", "[g]");

        const string goodLine = "\n[g]";

        sbDetails.AppendLine(item.Pros.Replace("\n", goodLine));

        sbDetails.AppendFormat("{0}", "[r]");

        const string badLine = "\n[r]";

        sbDetails.AppendLine(item.Cons.Replace("\n", badLine));

        Markup.GetNGUI(sbDetails);

        detailsTextList.Add(sbDetails.ToString());

        detailsTextList.scrollValue = 0f;

        // A bar size under 1 means the text is longer than the visible area, so the scroll bar is
        // shown; otherwise it is hidden.
        if (detailsTextList.scrollBar.barSize < 1)
        {
            NGUITools.SetActiveSelf(detailsTextList.scrollBar.gameObject, true);
        }
        else
        {
            NGUITools.SetActiveSelf(detailsTextList.scrollBar.gameObject, false);
        }

        #endregion
    }

    #endregion

    #region Load Item Texture

    private void LoadItemTexture(ItemIcon itemIcon)
    {
        string texturePath = string.Format("{0}/{1}", resourcePath, itemIcon);

        var texture = Resources.Load<Texture2D>(texturePath);

        if (texture == null)
        {
            this.LogD("did not load " + texturePath);
            return;
        }
        this.icon.mainTexture = texture;
    }
    #endregion

    #region Try Initialize

    private void TryInitialize()
    {
        // _isInitialized stays false when no ItemSelectPopup sits above this object or it has no
        // context yet, so OnEnable tries again later.
        var itemSelectPopup = NGUITools.FindInParents<ItemSelectPopup>(this.gameObject);

        if (itemSelectPopup == null)
        {
            return;
        }

        _itemSelectPopupContext = itemSelectPopup.context;

        if (_itemSelectPopupContext == null)
        {
            return;
        }

        this._itemSelectPopupContext = itemSelectPopup.context;

        _isInitialized = true;
    }
    #endregion


    #region Update Card Coroutines

    private bool _isUpdating;

    private IEnumerator UpdateCardCoroutine()
    {
        // The flag stops a second enable from starting a second polling loop while one is already
        // running.
        if (_isUpdating)
        {
            yield break;
        }
        _isUpdating = true;

        yield return 1;

        // Clearing the backing item and showing the message means the loop below redraws as soon
        // as the context holds any selection.
        _backingItem = null;

        Show(_backingItem);

        while (true)
        {
            yield return 1;
            if (_backingItem == _itemSelectPopupContext.selectedItem)
            {
                continue;
            }
            _backingItem = _itemSelectPopupContext.selectedItem;

            Show(_backingItem);
        }
    }

    #endregion
}
