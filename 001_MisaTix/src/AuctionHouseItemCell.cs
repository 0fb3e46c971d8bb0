/*
 * Shows one auction as a pooled scroll-view cell and forwards its cancel, bid and buyout buttons
 * to the bound ClientAuction. OnSpawned clears the labels, hides every child widget except the
 * root and starts a coroutine that waits for an auction and loads its icon. LateUpdate re-enables
 * the child widgets on the frame after the spawn. While the cell is bound, Update redraws the
 * action bar every frame and then calls onUpdateCallback, which AuctionHouseItemCellInfo points at
 * its own detail-text refresh. Awake fills _widget and _widgets, and ResetVisuals and both pool
 * callbacks depend on those fields.
 */
using Spellbook.Unity.SBUI;
using System.Collections;
using System.Collections.Generic;
using MisaTix.Library.Client;
using MisaTix.Library.Items;
using MisaTix.Unity;
using MisaTix.Unity.UI;
using UnityEngine;

[RequireComponent (typeof(UIWidget))]
public class AuctionHouseItemCell : MonoBehaviour, IScrollViewCell
{
	#region Public Variables
	/// <summary>
	/// Folder under Resources that is joined with the item's icon name, for example
	/// "items/&lt;Icon&gt;", when the icon is loaded.
	/// </summary>
	public string resourcePath = "items";

    public UITexture itemIcon;
	public UILabel title;
	public UILabel subTitle;
	public UILabel description;
	public UILabel itemPros;
	public UILabel itemCons;
	public UILabel equipPoints;
	public UILabel durability;
	public UILabel auctionDetails;
    public UIToggle watchToggle;
    public UIGrid actionBarGrid;
    public SBUIButton cancel;
    public SBUIButton bid;
    public SBUIButton buyoutCredits;
	public SBUIButton buyoutBlackDollars;

	/// <summary>
	/// Height the root widget goes back to when the cell returns to the pool.
	/// </summary>
	public int minHeight;

	/// <summary>
	/// Called at the end of every Update after the action bar is redrawn. It is cleared on despawn
	/// and on unbind so a pooled cell does not drive a row it no longer shows.
	/// </summary>
	public EventDelegate.Callback onUpdateCallback;
	#endregion

	#region Properties
	public ClientAuction auction { get; set; }

	/// <summary>
	/// Fetches the UIWidget on demand, so width and height also work before Awake has cached it.
	/// </summary>
	public int width
	{
		get
		{
			if (_widget == null)
			{
				_widget = GetComponent<UIWidget>();
			}
			return _widget.width;
		}
		set
		{
			if (_widget == null)
			{
				_widget = GetComponent<UIWidget>();
			}
			_widget.width = value;
		}
	}

	public int height
	{
		get
		{
			if (_widget == null)
			{
				_widget = GetComponent<UIWidget>();
			}
			return _widget.height;
		}
		set
		{
			if (_widget == null)
			{
				_widget = GetComponent<UIWidget>();
			}
			_widget.height = value;
		}
	}

	/// <summary>
	/// Reads _widget directly, so Awake or one of the width and height accessors must have run
	/// first.
	/// </summary>
	public Vector3 extents { get { return new Vector3(_widget.width * 0.05f, _widget.height * 0.5f, 0f); } }
	#endregion
	#region Public Methods
	/// <summary>
	/// Ignores events from other toggles and changes that match the auction's current state. For
	/// example, when BindCell sets watchToggle.value to auction.IsWatched, the values already match
	/// and nothing is written back.
	/// </summary>
	public void OnToggleWatch()
	{
        if (auction == null ||
			UIToggle.current == null ||
			UIToggle.current != watchToggle ||
		    UIToggle.current.value == auction.IsWatched)
		{
			return;
		}
		auction.IsWatched = UIToggle.current.value;
	}

	/// <summary>
	/// The button handlers use auction without a null check, so they assume a bound cell.
	/// ResetVisuals sets auction to null.
	/// </summary>
	public void OnItemDetailsClicked()
	{
		DialogManager.ShowDialog<ItemDetailsPopup>(auction.Item);
	}

	public void OnCancelAuction()
    {
        auction.DoCancel();
    }

    public void OnBid()
    {
        auction.DoBid();
    }

    public void OnBuyoutCredits()
    {
        auction.DoBuyout(CurrencyType.Credits);
    }

    /// <summary>
    /// If the bank balance is too low, a popup explains the shortfall and no buyout is requested.
    /// For example, with 500 in the bank and a 1200 price, the popup reads "That requires 1,200
    /// BlackDollars!".
    /// </summary>
    public void OnBuyoutBlackDollars()
    {
        if (TibProxy.gameState.Bank.BlackDollars < auction.BuyoutBlackDollars)
        {
            var blackDollarDialog = DialogManager.ShowDialogAsPopup<BlackDollarPopupDialog>();
            blackDollarDialog.messageText.text = string.Format("That requires {0:##,###} BlackDollars!", auction.BuyoutBlackDollars);
            return;
        }
        auction.DoBuyout(CurrencyType.BlackDollars);
    }

	/// <summary>
	/// Labels are checked with Unity's null test, so unassigned fields are skipped. Every child
	/// widget is then disabled, but the root is only marked changed so NGUI redraws it. LateUpdate
	/// enables the children again after a spawn. _widgets must already be filled by Awake.
	/// </summary>
	public void ResetVisuals()
	{
        auction = null;

        if (itemIcon)
		{
            itemIcon.mainTexture = null;
		}
        if (title)
		{
			title.text = string.Empty;
		}
        if (subTitle)
		{
			subTitle.text = string.Empty;
		}
        if (description)
        {
            description.text = string.Empty;
        }
        if (itemPros)
		{
            itemPros.text = string.Empty;
		}
        if (itemCons)
		{
            itemCons.text = string.Empty;
		}
        if (equipPoints)
        {
            equipPoints.text = string.Empty;
        }
        if (durability)
		{
			durability.text = string.Empty;
		}
        if (auctionDetails)
        {
            auctionDetails.text = string.Empty;
        }

        // The root is kept enabled because disabling it would hide the whole cell along with its
        // children.
        for (int i = 0; i < _widgets.Length; i++)
        {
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
	#endregion

	#region Private Methods
    /// <summary>
    /// A cancellable auction shows only the cancel button. Any other auction shows bid and both
    /// buyout buttons. The activeSelf checks avoid calling SetActive every frame when nothing has
    /// changed.
    /// </summary>
    private void UpdateActionBar()
	{
		if (auction.CanCancel)
        {
            if (!cancel.gameObject.activeSelf)
            {
                cancel.gameObject.SetActive(true);
            }

            if (bid.gameObject.activeSelf)
            {
                bid.gameObject.SetActive(false);
            }

            if (buyoutCredits.gameObject.activeSelf)
            {
                buyoutCredits.gameObject.SetActive(false);
            }

            if (buyoutBlackDollars.gameObject.activeSelf)
            {
                buyoutBlackDollars.gameObject.SetActive(false);
            }

            return;
		}

        if (cancel.gameObject.activeSelf)
        {
            cancel.gameObject.SetActive(false);
        }

        if (!bid.gameObject.activeSelf)
        {
            bid.gameObject.SetActive(true);
        }

        if(!buyoutCredits.gameObject.activeSelf)
        {
            buyoutCredits.gameObject.SetActive(true);
        }

        if(!buyoutBlackDollars.gameObject.activeSelf)
        {
            buyoutBlackDollars.gameObject.SetActive(true);
        }
        
        bid.isEnabled = auction.CanBid;
		buyoutCredits.isEnabled = auction.CanBuyout(CurrencyType.Credits);

		// The BlackDollar button stays clickable whenever a BlackDollar price above zero exists,
		// even if CanBuyout is false, so a click reaches OnBuyoutBlackDollars and its shortfall
		// popup. With a price of 0 and CanBuyout false, the button is disabled.
		if (auction.CanBuyout(CurrencyType.BlackDollars))
		{
			buyoutBlackDollars.isEnabled = true;
		}
		else
		{
			if (auction.BuyoutBlackDollars <= 0)
			{
				buyoutBlackDollars.isEnabled = false;
			}
			else
			{
				buyoutBlackDollars.isEnabled = true;
			}
		}

		if (auction.CanBuyout(CurrencyType.BlackDollars))
		{
			NGUITools.SetActiveSelf(buyoutBlackDollars.gameObject, auction.CanBuyout(CurrencyType.BlackDollars));
		}

		// The set of visible buttons may have changed, so the grid lays out its active children
		// again.
		actionBarGrid.Reposition();
	}

	/// <summary>
	/// Waits until the end of each frame until an auction with an item is bound, since binding
	/// happens after the spawn. It then loads the icon and retries the next frame if loading fails.
	/// OnSpawned clears mainTexture first so the loop runs, and OnDespawned stops the coroutine.
	/// </summary>
	private IEnumerator LoadItemTexture()
	{
        while (itemIcon.mainTexture == null)
		{
			yield return new WaitForEndOfFrame();

			if (auction != null && auction.Item != null)
			{
                string path = string.Format("{0}/{1}", resourcePath, auction.Item.Icon);
				Texture2D icon = Resources.Load<Texture2D>(path);
				if (icon == null)
				{
					Debug.Log("did not load " + path);
					continue;
				}

                itemIcon.mainTexture = icon;
			}
		}
	}
    #endregion

    #region Unity Plugin Callbacks
    private void Awake()
	{
		_widget = GetComponent<UIWidget>();
		// Passing true includes inactive children, so widgets that ResetVisuals disabled are still
		// found later.
		_widgets = GetComponentsInChildren<UIWidget>(true);
	}

    private void Update()
	{
        UpdateActionBar();
        if (onUpdateCallback != null)
		{
			onUpdateCallback();
		}
	}

	/// <summary>
	/// Acts only on the frame right after OnSpawned. For example, a cell spawned on frame 100
	/// passes the check only on frame 101.
	/// </summary>
	private void LateUpdate()
	{
		if (_spawnedFrame != Time.frameCount - 1)
		{
			return;
		}

		for (int i = 0; i < _widgets.Length; i++)
		{
			var label = _widgets[i] as UILabel;
			if (label != null)
			{
				// The label text is processed before the widget is enabled, so it shows its
				// current content at the right size.
				label.ProcessText();
			}

			_widgets[i].MarkAsChanged();
			_widgets[i].enabled = true;
		}
	}

	private void OnSpawned()
	{
		// Stored for LateUpdate's one-frame-later check.
		_spawnedFrame = Time.frameCount;
        ResetVisuals();
        StartCoroutine(LoadItemTexture());
	}

	private void OnDespawned()
	{
		// Stops LoadItemTexture so it cannot assign an icon to a cell that has returned to the
		// pool.
		StopAllCoroutines();
		height = minHeight;
        ResetVisuals();
        onUpdateCallback = null;
        for (int i = 0; i < _widgets.Length; i++)
        {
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
	#endregion

	#region Internal Members
    /// <summary>
    /// Root widget of the cell. Awake caches it, or the width and height accessors fetch it.
    /// </summary>
    private UIWidget _widget;
    #endregion

    #region Private Members
    /// <summary>
    /// Every UIWidget in the hierarchy, inactive ones included, with the root among them.
    /// </summary>
    private UIWidget[] _widgets;
    private int _spawnedFrame;
	#endregion
}
