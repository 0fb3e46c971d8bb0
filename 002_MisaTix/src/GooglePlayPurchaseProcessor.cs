/*
 * Reads Google Play purchases out of Unity IAP receipts and packs them for posting. ParseReceipt
 * peels three JSON layers to get the order id, developer payload, purchase json and signature.
 * TryGetPostString then wraps the json and signature in an XML-style string.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Purchasing;

public class GooglePlayPurchaseProcessor : IPurchaseProcessor
{
    private readonly string _publicKey;

    private readonly Dictionary<string, string> _productNameLookup = new Dictionary<string, string>(5);

    public GooglePlayPurchaseProcessor(string publicKey)
    {
        _publicKey = publicKey;
    }

    public string GetProductId(IProductInfo product)
    {
        return product.googlePlayId;        
    }

    public void ConfigureBuilder(ConfigurationBuilder builder)
    {
    }

    public PendingOrderDetail ParseReceipt(IInAppPurchasingContext context, string strReceipt)
    {
        // The outer layer holds Store, TransactionID and Payload, and the payload is itself a JSON
        // string. A receipt lacking any key read below throws KeyNotFoundException from the
        // indexer.
        var hashtable = PurchasingJsonCompat.HashtableFromJson(strReceipt);

        string googleStoreReceipt = hashtable["Store"] as string;
        string googleTransactionId = hashtable["TransactionID"] as string;

        var payload = PurchasingJsonCompat.HashtableFromJson(hashtable["Payload"] as string);
        string json = payload["json"] as string;
        string signature = payload["signature"] as string;

        Dictionary<string, object> innerJson = PurchasingJsonCompat.HashtableFromJson(json);

        // The developer payload is carried through as the order's character name.
        string developerPayload = innerJson["developerPayload"] as string;
        string orderId = innerJson["orderId"] as string;

        var order = new PendingOrderDetail
        {
            orderId = orderId,
            characterName = developerPayload,
            json = json,
            signature = signature
        };

        return order;

    }

    public bool TryGetPostString(
        PendingOrderDetail order,
        out string postString)
    {
        postString = string.Empty;

        // Both parts are needed for the post; on failure postString stays empty.
        if (order.json == null || order.signature == null)
        {
            return false;
        }

        postString = "<PendingOrderDetail>" +
            "<json>" + order.json +
            "</json>" + 
            "<signature>" + order.signature +
            "</signature>" +
            "</PendingOrderDetail>";

        return true;
    }
}
