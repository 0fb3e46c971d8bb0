/*
 * Apple App Store purchase processor: it maps a product to its Apple ID, leaves the builder
 * unchanged, and turns a Unity IAP receipt into an order whose purchase token is the receipt's
 * Payload.
 */
using System.Collections.Generic;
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
		Dictionary<string, object> obj = PurchasingJsonCompat.HashtableFromJson(strReceipt);
		// The dictionary indexer throws KeyNotFoundException if the receipt lacks Store,
		// TransactionID or Payload.
		object store = obj["Store"];
		object iD = obj["TransactionID"];
		// A Payload that is not a string becomes a null token.
		string text = obj["Payload"] as string;
		return new PendingOrderDetail
		{
			characterName = context.purchaserName,
			orderId = string.Empty,
			packageName = string.Empty,
			productId = string.Empty,
			purchaseToken = text
		};
	}

	public bool TryGetPostString(PendingOrderDetail order, out string postString)
	{
		postString = string.Empty;
		// Without a character name, no post string is built and the caller gets false.
		if (string.IsNullOrEmpty(order.characterName))
		{
			return false;
		}
		// The token comes first, then the name, joined by a comma, for example "abc,Pilot".
		postString = order.purchaseToken + "," + order.characterName;
		return true;
	}
}
