/*
 * Wraps Unity IAP: it registers each product's configuration, starts store initialization and
 * forwards the store's callbacks to an order manager. Create checks its arguments and builds the
 * instance, whose constructor starts initialization. Create then returns the instance inside an
 * InAppPurchasingContext. Until OnInitialized stores the controller and extensions, IsInitialized
 * is false and InitiatePurchase only logs. ProcessPurchase hands each purchase event to the
 * manager and then reports it complete to the store.
 */
using System;
using System.Collections.Generic;
using MisaTix.Library;
using MisaTix.Unity;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;

public class Unibiller : IStoreListener, IStoreInterface
{
    /// <summary>
    /// Both values are set together in OnInitialized; a failed initialization sets neither, so this
    /// stays false.
    /// </summary>
    public bool IsInitialized { get { return _controller != null && _extensions != null; } }

    private readonly Action<PurchaseEventArgs> OnProcessPurchaseCallback;
    private readonly Action<Product, PurchaseFailureReason> OnPurchaseFailedCallback;
    private readonly Action OnInitalizedCallback;
    private readonly Action<InitializationFailureReason> OnInitializeFailedCallback;

    /// <summary>
    /// Maps billerProductId to productName and is filled once in the constructor.
    /// </summary>
    private readonly Dictionary<string, string> _productNameLookup = new Dictionary<string, string>(10);
    private IStoreController _controller;
    private IExtensionProvider _extensions;

    private Unibiller(IIapOrderManager iapManager, IPurchaseProcessor iapProcessor, IEnumerable<IProductInfo> products)
    {
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // add products
        foreach (var p in products)
        {
            p.AddProductConfig(builder);
            // Dictionary.Add throws on a repeated billerProductId, so product ids must be unique
            // across the list.
            _productNameLookup.Add(p.billerProductId, p.productName);
        }

        if (iapProcessor != null)
        {
            iapProcessor.ConfigureBuilder(builder);
        }

        // Set callbacks
        OnInitalizedCallback += iapManager.OnInitalizedCallback;
        OnInitializeFailedCallback += iapManager.OnInitializeFailedCallback;
        OnProcessPurchaseCallback += iapManager.OnProcessPurchaseCallback;
        OnPurchaseFailedCallback += iapManager.OnPurchaseFailedCallback;

        //kick off async init
        UnityPurchasing.Initialize(this, builder);
    }
    
    public static IInAppPurchasingContext Create(IIapOrderManager iapManager, IPurchaseProcessor iapProcessor, IEnumerable<IProductInfo> products)
    {
        if (iapManager == null || iapProcessor == null || products == null)
        {
            // Any null argument fails here, before store initialization is started.
            throw new Exception("Parameters are invalid.");
        }

        var unibiller = new Unibiller(iapManager, iapProcessor, products);
        
        return new InAppPurchasingContext(iapManager, iapProcessor, unibiller);
    }

    public string GetProductName(string productId)
    {
        // An unknown id is logged and answered with an empty string instead of an exception.
        if (!_productNameLookup.ContainsKey(productId))
        {
            ((MisaTix.Library.ILogger)ClientLog.Instance).D(this, "GetProductName", "ProductId not found in productNameLookup: " + productId);
            return string.Empty;
        }
        return _productNameLookup[productId];
    }

    public void InitiatePurchase(string productId, string payload)
    {
        try
        {
            if (IsInitialized)
            {
                var product = _controller.products.WithID(productId);
                // WithID can return null for an id missing from the catalog; a product not
                // availableToPurchase is likewise skipped with only a log.
                if (product != null && product.availableToPurchase)
                {
                    _controller.InitiatePurchase(product, payload);
                }
                else
                {
                    Debug.Log("Unibiller.InitiatePurchase() - Product lookup failed on Id: " + productId);
                }
            }
            else
            {
                Debug.Log("Unibiller.InitiatePurchase() - Purchasing has not succeeded initializing yet");
            }
        }
        catch (Exception e)
        {
            // Exceptions are logged and not rethrown, so the caller gets no signal that the
            // purchase did not start.
            Debug.LogException(e);
        }
    }

    #region IStoreListener
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Log.D(this, "OnInitialize", string.Empty);
        _controller = controller;
        _extensions = extensions;
        if (OnInitalizedCallback != null) OnInitalizedCallback();
    }

    public void OnInitializeFailed(InitializationFailureReason error, string message)
    {
        // Forwards to the single-argument overload, dropping the message text.
        OnInitializeFailed(error);
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Log.D(this, "OnInitializeFailed", error.ToString());
        if (OnInitializeFailedCallback != null) OnInitializeFailedCallback(error);
    }
    
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        Log.D(this, "ProcessPurchase", e.purchasedProduct.receipt);
        if (OnProcessPurchaseCallback != null) OnProcessPurchaseCallback(e);
        // Complete is returned right after the callback runs and Pending is never returned, so the
        // store treats every purchase as finished at this point.
        return PurchaseProcessingResult.Complete;
    }
    #endregion // IStoreListener
    
    /// <summary>
    /// Called by the store when a purchase fails, even though it sits outside the IStoreListener
    /// region.
    /// </summary>
    public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
    {
        if (OnPurchaseFailedCallback != null) OnPurchaseFailedCallback(i, p);
    }

}
