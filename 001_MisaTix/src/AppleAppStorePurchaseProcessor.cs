/*
 * Apple App Store purchase processor: it reads the receipt JSON's Payload as the purchase token,
 * then later joins that token with the purchaser's character name into the string to post.
 */
using UnityEngine.Purchasing.MiniJSON;
using UnityEngine.Purchasing;

public class AppleAppStorePurchaseProcessor : IPurchaseProcessor
{
    public string GetProductId(IProductInfo product)
    {
        return product.appleAppStoreId;
    }

    public void ConfigureBuilder(ConfigurationBuilder builder)
    {
    }

    public PendingOrderDetail ParseReceipt(IInAppPurchasingContext context, string strReceipt)
    {
        var json = PurchasingJsonCompat.HashtableFromJson(strReceipt);
        var store = json["Store"];
        var transId = json["TransactionID"];
        // If Payload is missing or is not a string, this is null, and it later posts as an empty
        // token before the comma.
        var payload = json["Payload"] as string;

        return new PendingOrderDetail
        {
            // Apple does a POST in-game with the string that is not JSON'd, so include it in the string with the char name.
            characterName = context.purchaserName,
            orderId = string.Empty,
            packageName = string.Empty,
            productId = string.Empty,
            purchaseToken = payload
        };
    }

    public bool TryGetPostString(PendingOrderDetail order, out string postString)
    {
        postString = string.Empty;

        // Without a character name nothing is posted and postString stays empty.
        if (string.IsNullOrEmpty(order.characterName)) return false;

        // A token of "abc" and a name of "Zed" give "abc,Zed".
        postString = order.purchaseToken + "," + order.characterName;

        return true;
    }
}
