// Stand-in for Unity IAP's store controller: a plain stand-in that answers every purchase unpaid, unless a test set StandardPurchasingModule.TestPurchaseSucceeds.
using System;
using System.Collections.Generic;
using System.Text.Encodings.Web;
using System.Text.Json;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing
{
    internal class StoreController : IStoreController, IExtensionProvider
    {
        private static readonly JsonSerializerOptions Json = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        private readonly IStoreListener _listener;

        public StoreController(IStoreListener listener, ProductCollection products)
        {
            _listener = listener;
            this.products = products;
        }

        public ProductCollection products { get; private set; }

        public void InitiatePurchase(Product product, string payload)
        {
            if (!StandardPurchasingModule.TestPurchaseSucceeds)
            {
                _listener.OnPurchaseFailed(product, PurchaseFailureReason.PurchasingUnavailable);
                return;
            }
            product.receipt = MadeUpReceipt(product, payload);
            _listener.ProcessPurchase(new PurchaseEventArgs(product));
        }

        /// <summary>
        /// A receipt in the unified shape {Store, TransactionID, Payload}; the payload carries
        /// json (order id, product id, the caller's payload as developerPayload) and a signature
        /// that signs nothing.
        /// </summary>
        private static string MadeUpReceipt(Product product, string payload)
        {
            string transactionId = Guid.NewGuid().ToString("N");
            string json = JsonSerializer.Serialize(new Dictionary<string, string>
            {
                { "orderId", "TEST." + transactionId },
                { "productId", product.id },
                { "developerPayload", payload }
            }, Json);
            string storePayload = JsonSerializer.Serialize(new Dictionary<string, string>
            {
                { "json", json },
                { "signature", "unsigned-test-receipt" }
            }, Json);
            return JsonSerializer.Serialize(new Dictionary<string, string>
            {
                { "Store", "StandInStore" },
                { "TransactionID", transactionId },
                { "Payload", storePayload }
            }, Json);
        }
    }
}
