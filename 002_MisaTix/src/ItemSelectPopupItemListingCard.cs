/*
 * Drives one pooled card in the item scroll list. Assigning item fills the title, subtitle and
 * icon, and a click on the card's tab passes that item to the setSelectedItem callback installed
 * by the owning list. Awake wires the click handler and blanks the card, and OnSpawned resets the
 * tab when the card is handed out. OnDespawned clears both the item and the callback before the
 * card is reused.
 */
using Spellbook.Unity.SBUI;
using UnityEngine;

/// <summary>
/// Encapsulates behavior of an item in a scroll list.
/// </summary>
[RequireComponent(typeof(SBUITab))]
public class ItemSelectPopupItemListingCard : GeneralScrollViewCardBase
{
    #region Serialized Fields

    public UITexture icon;

    public UILabel title;

    public UILabel subtitle;

    public string resourcePath = "items";

    #endregion


    #region Private Fields

    private MisaTix.Library.Items.EquipmentItem _item;

    public System.Action<MisaTix.Library.Items.EquipmentItem> setSelectedItem;
    private SBUITab _toggle;

    #endregion

    #region Properties

    public MisaTix.Library.Items.EquipmentItem item
    {
        get { return _item; }
        set
        {
            _item = value;

            // A null item blanks both labels and removes the icon texture; Awake and OnDespawned
            // rely on this to empty a card.
            if (_item != null)
            {
                var sbTitle = new System.Text.StringBuilder(200);
                var sbSubtitle = new System.Text.StringBuilder(200);

                _item.AppendName(sbTitle);
                _item.AppendSubTitle(sbSubtitle);

                // Each builder goes through Markup.GetNGUI before its text is read, so the labels
                // show what that pass leaves in the builder.
                MisaTix.Library.Markup.GetNGUI(sbTitle);
                MisaTix.Library.Markup.GetNGUI(sbSubtitle);

                title.text = sbTitle.ToString();
                subtitle.text = sbSubtitle.ToString();
                LoadItemTexture(_item.Icon);
            }
            else
            {
                title.text = string.Empty;
                subtitle.text = string.Empty;
                icon.mainTexture = null;
            }
        }

    }

    // ReSharper disable once ConvertToAutoProperty - This is more readable than explicit interface definitions in the heading
    /// <summary>
    /// Returns the integer value of the UIToggle group of this item in the card grid.
    /// </summary>
    public int toggleGroup
    {
        get { return _toggle.toggleGroup;}
        set { _toggle.toggleGroup = value; }
    }



    /// <summary>
    /// Gets the EventDelegate linked to the click event when the toggle changes to "on"
    /// </summary>
    public System.Collections.Generic.List<EventDelegate> onSelected
    {
        get { return _toggle.onClick; }
    }

    #endregion

    #region IGeneralScrollViewCard Implementation

    public override void Refresh()
    {
    }

    #endregion

    #region Load Item Texture

    private void LoadItemTexture(MisaTix.Library.Items.ItemIcon itemIcon)
    {
        // The ItemIcon value is formatted into the path, so with resourcePath "items" an icon
        // value X loads "items/X" from a Resources folder.
        string texturePath = string.Format("{0}/{1}", resourcePath, itemIcon);

        var texture = UnityEngine.Resources.Load<UnityEngine.Texture2D>(texturePath);

        // When no texture is found, the icon keeps whatever texture it already had.
        if (texture == null)
        {
            MisaTix.Unity.Extensions.LogD(this, "did not load " + texturePath);            
            return;
        }

        this.icon.mainTexture = texture;
    }

    #endregion

    #region Event Handlers

    private void OnToggleClicked()
    {
        // The item is forwarded only when the toggle that fired is now on and a callback is set; a
        // click that leaves the toggle off changes nothing.
        if (UIToggle.current == null || !UIToggle.current.value || setSelectedItem == null)
        {
            return;
        }

        setSelectedItem(item);
    }

    #endregion

    void Awake()
    {
        _toggle = GetComponent<SBUITab>();
        EventDelegate.Add(_toggle.onClick, this.OnToggleClicked);
        this.item = null;
    }

    void OnSpawned()
    {
        MisaTix.Unity.Extensions.LogD(this, "ItemSelectPopupItemListingCard.OnSpawned()");
        _toggle.ResetToggle();
    }

    void OnDespawned()
    {        
        MisaTix.Unity.Extensions.LogD(this, "ItemSelectPopupItemListingCard.OnDespawned()");

        this.item = null;
        // Dropping the callback keeps a pooled card from writing into the context of the list it
        // last served.
        setSelectedItem = null;
    }
}
