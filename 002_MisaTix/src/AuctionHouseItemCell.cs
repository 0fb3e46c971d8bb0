/*
 * Displays one auction as a pooled scroll-view cell whose content is pushed in from outside: a
 * binder sets auction, the label texts and an onUpdateCallback, which Update invokes every frame
 * after refreshing the action bar. On spawn the cell clears itself, hides its child widgets and
 * starts a coroutine that polls for the item icon. In the next frame LateUpdate re-processes the
 * labels and re-enables the widgets. On despawn it stops coroutines, returns to minHeight and
 * drops the auction and callback so the instance can serve another auction.
 */
using System.Collections;
using Spellbook.Unity.SBUI;
using MisaTix.Library;
using MisaTix.Library.Client;
using MisaTix.Unity;
using MisaTix.Unity.UI;
using UnityEngine;

[RequireComponent(typeof(UIWidget))]
public class AuctionHouseItemCell : MonoBehaviour, IScrollViewCell
{
  /// <summary>
  /// Folder under Resources that holds the item icons; the load path is this prefix, a slash, then
  /// the item's Icon value.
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
  public int minHeight;

  public ClientAuction auction { get; set; }

  /// <summary>
  /// The getter and setter look up the UIWidget lazily, so size can be read or written before Awake
  /// has cached it.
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
  /// Half the widget size with zero depth; a 400 by 120 widget gives (200, 60, 0).
  /// </summary>
  public Vector3 extents => new Vector3(_widget.width * 0.5f, _widget.height * 0.5f, 0);

  /// <summary>
  /// Writes back only when the firing toggle is this cell's watch toggle and its value differs from
  /// the auction, so a toggle already set to match the auction during binding changes nothing.
  /// </summary>
  public void OnToggleWatch()
  {
    if (auction != null && UIToggle.current != null && UIToggle.current == watchToggle && UIToggle.current.value != auction.IsWatched)
    {
      auction.IsWatched = UIToggle.current.value;
    }
  }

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
    auction.DoBuyout(CurrencyType.NormalCredits);
  }

  public void OnBuyoutBlackDollars()
  {
    // When the bank holds fewer BlackDollars than the buyout price, a popup shows the price
    // instead of sending the buyout; 12500 formats with "##,###" as "12,500".
    if (TibProxy.gameState.Bank.BlackDollars < auction.BuyoutBlackDollars)
    {
      var popup = DialogManager.ShowDialogAsPopup<BlackDollarPopupDialog>();
      popup.messageText.text = $"That requires {auction.BuyoutBlackDollars:##,###} BlackDollars!";
    }
    else
    {
      auction.DoBuyout(CurrencyType.BlackDollar);
    }
  }

  /// <summary>
  /// Clears the auction and every assigned label, then disables every child widget except the root,
  /// which is only marked changed so it keeps its size; LateUpdate re-enables them in the frame
  /// after a spawn.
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

  /// <summary>
  /// Cancellable auctions show only the cancel button, and others show bid and both buyouts.
  /// Checking activeSelf first means SetActive runs only on a real change, and the grid is
  /// repositioned on every call because the set of visible buttons may have changed.
  /// </summary>
  private void UpdateActionBar()
  {
    if (auction == null)
    {
      return;
    }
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
    }
    else
    {
      if (cancel.gameObject.activeSelf)
      {
        cancel.gameObject.SetActive(false);
      }
      if (!bid.gameObject.activeSelf)
      {
        bid.gameObject.SetActive(true);
      }
      if (!buyoutCredits.gameObject.activeSelf)
      {
        buyoutCredits.gameObject.SetActive(true);
      }
      if (!buyoutBlackDollars.gameObject.activeSelf)
      {
        buyoutBlackDollars.gameObject.SetActive(true);
      }
      bid.isEnabled = auction.CanBid;
      buyoutCredits.isEnabled = auction.CanBuyout();
      // The BlackDollar button stays enabled whenever a BlackDollar price exists, even when
      // CanBuyout reports false, so a click still reaches OnBuyoutBlackDollars, which compares the
      // bank balance itself; it is disabled only when there is no price.
      if (auction.CanBuyout(CurrencyType.BlackDollar))
      {
        buyoutBlackDollars.isEnabled = true;
      }
      else if (auction.BuyoutBlackDollars <= 0)
      {
        buyoutBlackDollars.isEnabled = false;
      }
      else
      {
        buyoutBlackDollars.isEnabled = true;
      }
      if (auction.CanBuyout(CurrencyType.BlackDollar))
      {
        NGUITools.SetActiveSelf(buyoutBlackDollars.gameObject,
            auction.CanBuyout(CurrencyType.BlackDollar));
      }
    }
    actionBarGrid.Reposition();
  }

  /// <summary>
  /// Polls once per frame until the icon has a texture: it keeps waiting while no auction with an
  /// item is bound, and when the resource is missing it logs and retries next frame, so it runs
  /// until a load succeeds or OnDespawned stops it.
  /// </summary>
  private IEnumerator LoadItemTexture()
  {
    while (itemIcon.mainTexture == null)
    {
      yield return new WaitForEndOfFrame();
      if (auction != null && auction.Item != null)
      {
        var res = string.Format("{0}/{1}", resourcePath, auction.Item.Icon);
        var tex = Resources.Load<Texture2D>(res);
        if (tex == null)
        {
          Debug.Log("did not load " + res);
          continue;
        }
        itemIcon.mainTexture = tex;
      }
    }
  }

  private void Awake()
  {
    _widget = GetComponent<UIWidget>();
    _widgets = GetComponentsInChildren<UIWidget>(true);
  }

  private void Update()
  {
    UpdateActionBar();
    if (onUpdateCallback != null)
    {
      onUpdateCallback.Invoke();
    }
  }

  /// <summary>
  /// Does its work only in the frame after OnSpawned: a spawn in frame 100 passes here in frame
  /// 101, because 100 equals 101 minus 1. Each label reprocesses its text, and every widget is
  /// marked changed and re-enabled, undoing ResetVisuals.
  /// </summary>
  private void LateUpdate()
  {
    if (_spawnedFrame != Time.frameCount - 1)
    {
      return;
    }
    for (int i = 0; i < _widgets.Length; i++)
    {
      var asText = _widgets[i] as UILabel;
      if (asText != null)
      {
        asText.ProcessText();
      }
      _widgets[i].MarkAsChanged();
      _widgets[i].enabled = true;
    }
  }

  private void OnSpawned()
  {
    _spawnedFrame = Time.frameCount;
    ResetVisuals();
    // ResetVisuals has just cleared the icon texture, and the coroutine's loop only loads while
    // that texture is null.
    StartCoroutine(LoadItemTexture());
  }

  private void OnDespawned()
  {
    // Ends any icon poll still running for the previous auction.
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

  /// <summary>
  /// Set by the binder; Update calls it every frame while it is not null.
  /// </summary>
  public EventDelegate.Callback onUpdateCallback;
  private UIWidget _widget;
  private UIWidget[] _widgets;
  private int _spawnedFrame;
}
