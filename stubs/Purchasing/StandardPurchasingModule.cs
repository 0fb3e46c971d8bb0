// Stand-in for Unity IAP's StandardPurchasingModule: a plain stand-in; holds the test-only switch for purchases.
namespace UnityEngine.Purchasing
{
    public class StandardPurchasingModule
    {
        /// <summary>
        /// Test-only switch: while false (always, unless a test's own code sets it) every purchase
        /// fails with PurchasingUnavailable. When a test sets it, a purchase succeeds with a
        /// made-up receipt. No start-up, setting or file sets it.
        /// </summary>
        public static bool TestPurchaseSucceeds;

        private static readonly StandardPurchasingModule _instance = new StandardPurchasingModule();

        private StandardPurchasingModule()
        {
        }

        public static StandardPurchasingModule Instance()
        {
            return _instance;
        }
    }
}
