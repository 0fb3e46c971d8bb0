/*
 * Sells in-game currency packs through the platform store or Steam and relays each store receipt
 * to a payment server. Purchase hands a product id to the IInAppPurchasingContext built in Start,
 * which answers through the IIapOrderManager callbacks. OnProcessPurchaseCallback parses the
 * receipt into an order, adds it to _pendingOrders and writes the list to an XML file at once.
 * PostPurchaseCoroutine then keeps posting the pending orders to paymentService and removes only
 * those the server accepted, so orders survive restarts and failed posts. Awake must load the file
 * before Start begins the coroutine, and OnDisable saves the list again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using AdvancedInspector;
using Spellbook.Unity.Steam;
using MisaTix.Library;
using MisaTix.Library.Client;
using MisaTix.Unity;
using MisaTix.Unity.UI;
using UnityEngine;
using UnityEngine.Purchasing;
using Log = MisaTix.Library.Log;

[AdvancedInspector]
public class InAppPurchaseManager : PreInstantiatedSingleton<InAppPurchaseManager>, IIapOrderManager
{
    #region Root Inspector Lists

    /// <summary>
    /// Where to POST the details of the order.
    /// </summary>
    [Inspect(0)]
    public string paymentService;

    /// <summary>
    /// How often to check for not completed orders. For example a bad receipt.
    /// </summary>
    [Inspect(1)]
    public float purchasePostInterval;

    /// <summary>
    /// File to save purchase history to. For future reference and processing. (i.e. problems with receipt posting)
    /// </summary>
    [Inspect(2)]
    public string purchaseHistoryFileName;

    /// <summary>
    /// Text to use when a purchase is completed. ie "Your order of {product} has been successful. Please allow a few minutes for delivery."
    /// </summary>
    [Inspect(3)]
    public string purchaseCompleteMessage = "Your order of {0} has been successful. Please allow a few minutes for delivery.";

    [Inspect(4)]
    public string purchaseCancledMessage = "Your purchase was canceled;";

    [Inspect(5)]
    public string purchaseFailedMessage = "There was an error with your purchase. Your account was not charged.";

    [Inspect(9)]
    public bool debugOutput;

    /// <summary>
    /// Passed only to the GooglePlayPurchaseProcessor created in Start.
    /// </summary>
    [Inspect(10)]
    public string googlePlayPublicKey;

    [Inspect(11)]
    [Descriptor(Name = "iOS SKU")]
    public string iosSku;

    /// <summary>
    /// Catalogue handed to the biller as IProductInfo and searched by billerProductId to find the
    /// Steam product id for the Steam purchase buttons.
    /// </summary>
    [Inspect(20)]
    public List<ProductInfo> products;

    /// <summary>
    /// Orders that haven't been sent successfully to the server.
    /// </summary>
    private PendingOrders _pendingOrders;

    /// <summary>
    /// Created in Awake only when billing is supported, and used for every load and save of
    /// purchaseHistoryFileName.
    /// </summary>
    private PurchaseHistoryFileManager _fileManager;

    /// <summary>
    /// Stays null until Start, and outside the editor stays null for distributions other than
    /// Google Play and the App Store; the posting coroutine skips its passes while it is null.
    /// </summary>
    private IInAppPurchasingContext _iapContext;

    /// <summary>
    /// Set by Purchase and cleared by the failed and processed callbacks; the completion dialog is
    /// shown only while it holds an id.
    /// </summary>
    private string _processingProductId;

    /// <summary>
    /// Determines if the particular distribution supports a billing mechanism.
    /// </summary>
    private bool billingSupported
    {
        get
        {
            // True for five distributions; Awake disables the component for all others, and Start,
            // Purchase, OnDisable and the coroutine check it again.
            return TibProxy.Instance.distribution == DistributionType.AppleAppStore ||
                   TibProxy.Instance.distribution == DistributionType.GooglePlay ||
                   TibProxy.Instance.distribution == DistributionType.Unity ||
                   TibProxy.Instance.distribution == DistributionType.DesktopFacebook ||
                   TibProxy.Instance.distribution == DistributionType.DesktopSteamIntegrated;
        }
    }

    /// <summary>
    /// Start a Steam GameOverlay MicroTxn for a specific Steam ProductId
    /// </summary>
    /// <param name="productId">Steam product Id string. Webapi Id gets derived from this later.</param>
    protected void StartSteamPurchase(string productId)
    {
        // Nothing happens unless a player is logged in with a non-empty name, because that name is
        // sent with the Steam transaction.
        if (TibProxy.gameState != null && TibProxy.gameState.IsLoggedIn && TibProxy.gameState.MyPlayer != null && !String.IsNullOrEmpty(TibProxy.gameState.MyPlayer.Name))
        {
            // Without an initialized Steam wrapper no transaction is started; a closable popup
            // asks the player to restart from Steam instead.
            if (!SbSteamManager.Initialized)
            {
                PopupMessageDialog dialog = DialogManager.ShowDialogAsPopup<PopupMessageDialog>();
                dialog.messageText.text = "Error connecting to Steam client. Please close TIB and restart from Steam";
                dialog.canClose = true;
                return;
            }
            SbSteamComponent<SbSteamMicroTxnManager>.Instance.StartStartSbSteamPurchaseTxn(productId, TibProxy.gameState.MyPlayer.Name);
        }
    }

    [Inspect(30)]
    public void PurchaseTenBlackDollars()
    {
        // Steam sales use the steamProductId of the products entry whose billerProductId matches;
        // other distributions go through Purchase with the biller id itself. The two other pack
        // buttons route the same way.
        if (TibProxy.Instance.isSteamDistribution)
        {
            var product = products.FirstOrDefault(p => p.billerProductId == "tibunity.bd10");
            StartSteamPurchase(product.steamProductId);
        }
        else
        {
            Purchase("tibunity.bd10");
        }
    }

    [Inspect(31)]
    public void PurchaseOneHundredBlackDollars()
    {
        if (TibProxy.Instance.isSteamDistribution)
        {
            var product = products.FirstOrDefault(p => p.billerProductId == "tibunity.bd100");
            StartSteamPurchase(product.steamProductId);
        }
        else
        {
            Purchase("tibunity.bd100");
        }
    }

    [Inspect(32)]
    public void PurchaseFiveHundredBlackDollars()
    {
        if (TibProxy.Instance.isSteamDistribution)
        {
            var product = products.FirstOrDefault(p => p.billerProductId == "tibunity.bd500");
            StartSteamPurchase(product.steamProductId);
        }
        else
        {
            Purchase("tibunity.bd500");
        }
    }
    #endregion

    protected override void Awake()
    {
        base.Awake();
        // With the component disabled Unity does not call Start, so no biller or posting coroutine
        // is created.
        if (!billingSupported)
        {
            // Nothing to do here. Bail.
            enabled = false;
            return;
        }
        _fileManager = new PurchaseHistoryFileManager();
        this.LogD("Loading pending orders file");
        // Loads orders left from earlier sessions, including ones whose post failed, so the
        // coroutine retries them.
        _pendingOrders = XmlFileHelper.Load<PendingOrders>(_fileManager, purchaseHistoryFileName);
        if (_pendingOrders == null)
        {
            this.LogD("Pending orders file not found, creating.");
            // Prime this for load/save of orders we get.
            _pendingOrders = new PendingOrders();
            XmlFileHelper.Save(_fileManager, purchaseHistoryFileName, _pendingOrders);
        }
    }

    private void Start()
    {
        if (!billingSupported) { return; }

        // Started before the biller exists; the coroutine idles until _iapContext is set and
        // reports billing initialized.
        StartCoroutine(PostPurchaseCoroutine());

        // Init based on distribution type
        if (Application.isEditor)
        {
            // In the editor the mock processor is used whatever the distribution, and the return
            // keeps the switch below from replacing it.
            _iapContext =
                Unibiller.Create(this,
                    new MockPurchaseProcessor(),
                    products.Cast<IProductInfo>());
            this.LogI("Biller created using MockPurchaseProcessor");
            return;
        }
        // Only Google Play and the App Store get a biller here; the other supported distributions
        // leave _iapContext null.
        switch (TibProxy.Instance.distribution)
        {
            case DistributionType.GooglePlay:
                _iapContext = Unibiller.Create(this,
                    new GooglePlayPurchaseProcessor(googlePlayPublicKey),
                    products.Cast<IProductInfo>());
                break;

            case DistributionType.AppleAppStore:
                _iapContext = Unibiller.Create(this,
                    new AppleAppStorePurchaseProcessor(), products.Cast<IProductInfo>());
                break;
        }
    }

    protected void OnEnable()
    {

    }

    protected void OnDisable()
    {
        if (billingSupported)
        {
            // Guarded because _fileManager and _pendingOrders exist only when billing is
            // supported.
            XmlFileHelper.Save(_fileManager, purchaseHistoryFileName, _pendingOrders);
        }
    }

    #region IIapOrderManager implementation

    public void OnPurchaseFailedCallback(Product product, PurchaseFailureReason purchaseFailureReason)
    {
        // The dialog shows the name of the failure reason value; clearing the id means a later
        // processed callback shows no completion message for this product.
        DialogManager.ShowDialog<PopupMessageDialog>(purchaseFailureReason.ToString(), false);
        this.LogD("Unibill_OnPurchaseFailedCallback()");
        _processingProductId = string.Empty;
    }

    public void OnProcessPurchaseCallback(PurchaseEventArgs purchaseEventArgs)
    {
        // Show dialog that we are processing the purchase
        if (debugOutput)
        {
            DialogManager.ShowDialog<PopupMessageDialog>("Processing purchase", true);
        }
        // Save purchase history
        var newOrder = _iapContext.iapProcessor.ParseReceipt(_iapContext, purchaseEventArgs.purchasedProduct.receipt);

        // The order is queued and saved before any dialog, so the receipt is on disk even if the
        // app stops before PostPurchaseCoroutine posts it.
        _pendingOrders.orders.Add(newOrder);
        XmlFileHelper.Save(_fileManager, purchaseHistoryFileName, _pendingOrders);

        this.LogI("OnProcessPurchaseCallback() - processingProductId: " + _processingProductId);

        // Show dialog that purchase was successful
        if (!string.IsNullOrEmpty(_processingProductId))
        {
            // Shown only when Purchase set the id in this session; otherwise the order is still
            // queued but no message appears. Example: Purchase("tibunity.bd10") followed by this
            // callback shows purchaseCompleteMessage with the store's name for tibunity.bd10.
            DialogManager.ShowDialog<PopupMessageDialog>(string.Format(purchaseCompleteMessage, _iapContext.iapStore.GetProductName(_processingProductId)), false);
        }

        if (debugOutput)
        {
            DialogManager.ShowDialog<PopupMessageDialog>(newOrder.ToString(), true);
        }
        this.LogD("Saving pending order");
        // Cleared so a later callback with no new Purchase call doesn't repeat the message.
        _processingProductId = string.Empty;
    }

    public void OnInitializeFailedCallback(InitializationFailureReason initializationFailureReason)
    {
        if (debugOutput)
        {
            DialogManager.ShowDialog<PopupMessageDialog>("Billing initialization failed. " + initializationFailureReason.ToString(), true);
        }

        this.LogD("Unibill_OnInitializeFailedCallback() - " + initializationFailureReason.ToString());
    }

    public void OnInitalizedCallback()
    {
        this.LogD("Unibill_OnInitalizedCallback");
    }

    private void Purchase(string productId)
    {
        if (!billingSupported)
        {
            return;
        }
        // Kept for the completion dialog; TryPurchase only logs and returns if the store isn't
        // initialized, leaving this id set until a callback clears it.
        _processingProductId = productId;
        _iapContext.TryPurchase(productId);
    }

    #endregion
    private IEnumerator PostPurchaseCoroutine()
    {
        if (!billingSupported)
        {
            yield break;
        }
        this.LogD("Starting PostPurchaseCoroutine");
        // Each pass waits purchasePostInterval before and again after working through the list, so
        // with an interval of 30 seconds passes start about 60 seconds apart, plus the time spent
        // waiting on posts.
        while (true)
        {
            yield return new WaitForSeconds(purchasePostInterval);
            if (_iapContext == null)
            {
                continue;
            }
            // Keeps waiting while the store is still initializing.
            if (!_iapContext.isBillingInitialized)
            {
                continue;
            }
            // Iterates a copy because successful posts remove orders from _pendingOrders inside
            // the loop.
            var pendingOrders = _pendingOrders.orders.ToList();

            this.LogI(string.Format("Processing {0} pending orders", pendingOrders.Count));
            foreach (var order in pendingOrders)
            {
                if (string.IsNullOrEmpty(order.characterName))
                {
                    // Late binding of charname for orders that we got from the market but we don't have a playername (HUD for example).
                    if (TibProxy.gameState == null || !TibProxy.gameState.IsLoggedIn || TibProxy.gameState.MyPlayer == null || string.IsNullOrEmpty(TibProxy.gameState.MyPlayer.Name))
                    {
                        // Such orders stay queued untouched until a named player is logged in.
                        continue;
                    }
                    order.characterName = TibProxy.gameState.MyPlayer.Name;
                    // Saved right away so the bound name persists even if the post below fails.
                    XmlFileHelper.Save(_fileManager, purchaseHistoryFileName, _pendingOrders);
                }
                string postBody;
                // Orders the processor can't turn into a post body stay in the list and are tried
                // again next pass.
                if (!_iapContext.iapProcessor.TryGetPostString(order, out postBody))
                {
                    continue;
                }
                this.LogI("Posting pending order " + order.orderId);
                // A WWW with a body sends a POST; the coroutine resumes once the request finishes,
                // so orders are posted one at a time.
                WWW www = new WWW(paymentService, Encoding.UTF8.GetBytes(postBody));
                yield return www;

                // A failed post leaves the order queued for the next pass.
                if (!string.IsNullOrEmpty(www.error))
                {
                    if (debugOutput)
                    {
                        DialogManager.ShowDialog<PopupMessageDialog>("Error posting order. " + www.error, false);
                    }
                    this.LogD("--- Post Error ---");
                    this.LogD(www.error);
                }
                else
                {
                    if (debugOutput)
                    {
                        DialogManager.ShowDialog<PopupMessageDialog>("Order posted for " + order.characterName + ". Server reply: [" + www.text + "]", false);
                    }
                    this.LogD("Removing pending order: {0}", order.orderId);
                    // Only a reply without error removes the order, and the list is saved at once
                    // so the order isn't posted again after a restart.
                    _pendingOrders.orders.Remove(order);
                    XmlFileHelper.Save(_fileManager, purchaseHistoryFileName, _pendingOrders);
                }
            }
            yield return new WaitForSeconds(purchasePostInterval);
        }
    }
}
