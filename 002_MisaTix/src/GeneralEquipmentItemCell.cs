/*
 * Displays one equipment item as a pooled, selectable row in the item scroll view. A cell info
 * object fills in the item, the icon name, the label texts and the size, and setting the icon name
 * starts an asynchronous texture load. On spawn the cell makes itself transparent, clears its
 * contents and joins the scroll view's toggle group. Two frames later LateUpdate re-enables its
 * child widgets and Update restores full alpha. Every frame, Update works out the equipped flag
 * from the scroll view's action context, and whether the toggle may stay selected.
 */
using MisaTix.Library.Items;
using MisaTix.Unity;
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(UIWidget))]
public class GeneralEquipmentItemCell : MonoBehaviour, IScrollViewCell
{
    /// <summary>
    /// Set by the binding cell info and cleared by ResetVisuals; the selection handler reads it to
    /// tell an empty cell from a filled one.
    /// </summary>
    public EquipmentItem item { get; set; }

    public UITexture itemIcon;
    public GameObject equippedIndicatorIcon;
    public UILabel title;
    public UILabel subTitle;
    public UILabel description;
    public UILabel itemPros;
    public UILabel itemCons;
    public UILabel equipPoints;
    public UILabel durability;
    public UILabel creditValue;
    public UILabel actualBlackDollarValue;
    public UILabel actualCreditValue;
    public UILabel specialNote;
    public GeneralEquipmentItemScrollView scrollView;
    /// <summary>
    /// Height restored on despawn, because binding gives each item its own height.
    /// </summary>
    public int minHeight;

    /// <summary>
    /// Folder searched by Resources; the icon is loaded from resourcePath, a slash and
    /// itemIconName, e.g. items/ followed by the icon name.
    /// </summary>
    public string resourcePath = "items";
    private string _itemIconName;
    private bool _isEquipped;
    private Coroutine _loadIconRoutine;

    private UIWidget _widget;
    private UIToggle _toggle;
    private UIWidget[] _widgets;
    /// <summary>
    /// Time.frameCount at the last spawn; the fade-in and the re-enabling of child widgets both key
    /// off this value plus two.
    /// </summary>
    private int _spawnedFrame;

    public string itemIconName
    {
        get { return _itemIconName; }
        set {
            // An unchanged name returns early, so rebinding with the same icon does not restart
            // the load.
            if (value.Equals(_itemIconName)) return;
            _itemIconName = value;
            if (itemIcon == null) return;
            // Stopping the previous load keeps an older, slower request from overwriting the icon
            // for the new name.
            if (_loadIconRoutine != null) StopCoroutine(_loadIconRoutine);
            
            if (string.IsNullOrEmpty(_itemIconName))
            {
                // An empty name clears the icon at once without loading anything.
                itemIcon.mainTexture = null;
                return;
            }
            
            _loadIconRoutine = StartCoroutine(LoadItemTexture());
        }
    }

    public bool isEquipped
    {
        get { return _isEquipped; }
        set
        {
            _isEquipped = value;
            if (equippedIndicatorIcon) NGUITools.SetActiveSelf(equippedIndicatorIcon, _isEquipped);
        }
    }

    public int width
    {
        get
        {
            // Fetched lazily so the size can be read or set even before Awake has cached the
            // widget.
            if (_widget == null) _widget = GetComponent<UIWidget>();

            return _widget.width;
        }
        set
        {
            if (_widget == null) _widget = GetComponent<UIWidget>();

            _widget.width = value;
        }
    }

    public int height
    {
        get
        {
            if (_widget == null) _widget = GetComponent<UIWidget>();

            return _widget.height;
        }
        set
        {
            if (_widget == null) _widget = GetComponent<UIWidget>();

            _widget.height = value;
        }
    }

    public Vector3 extents
    {
        get
        {
            return new Vector3(_widget.width * 0.05f,
                _widget.height * 0.5f, 0f);
        }
    }

    public virtual void ResetVisuals()
    {
        item = null;
        itemIconName = string.Empty;
        if (title) title.text = string.Empty;
        if (subTitle) subTitle.text = string.Empty;
        if (description) description.text = string.Empty;
        if (itemPros) itemPros.text = string.Empty;
        if (itemCons) itemCons.text = string.Empty;
        if (equipPoints) equipPoints.text = string.Empty;
        if (durability) durability.text = string.Empty;
        if (creditValue) creditValue.text = string.Empty;
        if (actualBlackDollarValue) actualBlackDollarValue.text = string.Empty;
        if (actualCreditValue) actualCreditValue.text = string.Empty;
        if (specialNote) specialNote.text = string.Empty;
        

        if (equippedIndicatorIcon) equippedIndicatorIcon.gameObject.SetActive(false);
        
        if (_toggle != null)
        {
            // Group 0 takes the toggle out of the scroll view's radio group. The handler is
            // removed so that OnSpawned can add it again without registering it twice.
            _toggle.group = 0;
            _toggle.value = false;
            if(scrollView != null) EventDelegate.Remove(_toggle.onChange, scrollView.OnItemSelectionChanged);
        }
        
        // Every child widget except the cell's own is disabled until LateUpdate re-enables it two
        // frames after spawning; the root widget stays enabled and is only marked changed so it is
        // redrawn.
        for (var i = 0; i < _widgets.Length; i++)
        {
            // this widget we need to refresh...
            if (_widgets[i] == _widget)
            {
                _widget.MarkAsChanged();
            }
            else
            {
                _widgets[i].enabled = false;
            }
        }
    }

    private IEnumerator LoadItemTexture()
    {
        string fileName = resourcePath + "/" + itemIconName;
        // Loads asynchronously; the coroutine resumes once the request completes.
        ResourceRequest request = Resources.LoadAsync(fileName);
        yield return request;
        Texture2D tex = request.asset as Texture2D;
        // A missing asset, or one that is not a Texture2D, is logged and leaves the current icon
        // texture in place.
        if (tex == null)
        {
            Debug.Log("did not load " + fileName);
            yield break;
        }
        itemIcon.mainTexture = tex;
    }

    private void Awake()
    {
        _toggle = GetComponent<UIToggle>();
        _widget = GetComponent<UIWidget>();
        // The true argument includes inactive children, and the array also holds the cell's own
        // widget.
        _widgets = GetComponentsInChildren<UIWidget>(true);
       if(equippedIndicatorIcon) NGUITools.SetActiveSelf(equippedIndicatorIcon, false);
    }

    protected virtual void Update()
    {
        if (scrollView == null) return;

        // The cell stays invisible for two frames after spawning; a cell spawned on frame 50 is
        // visible from frame 52.
        if (Time.frameCount >= _spawnedFrame + 2) _widget.alpha = 1f;

        // Recomputed every frame. It is true only when game state and an item are present and the
        // list shows equipped items, whether the player's own or another's.
        isEquipped = TibProxy.gameState != null && item != null &&
                     (scrollView.itemActionContext == EquipmentItemActionContext.EquippedSelf ||
                     scrollView.itemActionContext == EquipmentItemActionContext.EquippedOther);
        
        // Rows owned by another, or shown with no context, cannot be selected. The toggle is
        // unchecked and leaves its group, and it loses its collider, which only OnSpawned turns
        // back on.
        if (scrollView.itemActionContext == EquipmentItemActionContext.EquippedOther ||
            scrollView.itemActionContext == EquipmentItemActionContext.InventoryOther ||
            scrollView.itemActionContext == EquipmentItemActionContext.None)
        {
            if (_toggle != null)
            {
                _toggle.group = 0;
                _toggle.value = false;
                _toggle.GetComponent<Collider>().enabled = false;
            }
        }
        else
        {
            // A selected cell that has scrolled out of view is unchecked.
            if (_toggle != null && _toggle.value && !_widget.isVisible)
            {
                _toggle.value = false;
            }
        }
    }

    private void LateUpdate()
    {
        // Runs in one frame only: for a spawn on frame 50 that is frame 52, the same frame in
        // which Update first sets alpha to 1.
        if (Time.frameCount != (this._spawnedFrame + 2)) return;
        
        for (var i = 0; i < _widgets.Length; i++)
        {
            var label = _widgets[i] as UILabel;
            // ProcessText makes each label rebuild its text layout, using the texts that were set
            // while it was disabled.
            if (label != null) label.ProcessText();

            _widgets[i].MarkAsChanged();
            _widgets[i].enabled = true;
        }
    }

    protected virtual void OnSpawned()
    {
        // The scroll view is found once among the parents and kept for later spawns.
        if (scrollView == null) scrollView = NGUITools.FindInParents<GeneralEquipmentItemScrollView>(this.gameObject);

        this._spawnedFrame = Time.frameCount;
        
        this.ResetVisuals();

        if (_toggle != null && scrollView != null)
        {
            // optionCanBeNone lets a click on the checked cell uncheck it, so no cell has to stay
            // selected.
            _toggle.optionCanBeNone = true;
            _toggle.group = scrollView.itemCellToggleGroup;
            _toggle.GetComponent<Collider>().enabled = true;
            EventDelegate.Add(_toggle.onChange, this.scrollView.OnItemSelectionChanged);
        }

        this._widget.alpha = 0f;
    }

    protected virtual void OnDespawned()
    {
        height = minHeight;
        this.ResetVisuals();
        this._widget.alpha = 0f;
    }
}
