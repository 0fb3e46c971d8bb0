// Stand-in for Unity IAP's Product: a plain stand-in; always for sale, with no receipt until a test-allowed purchase.
namespace UnityEngine.Purchasing
{
    public class Product
    {
        internal readonly string id;

        internal Product(string id)
        {
            this.id = id;
        }

        public bool availableToPurchase { get { return true; } }

        /// <summary>
        /// Null while unowned, which is always the case unless a test let a purchase succeed.
        /// </summary>
        public string receipt { get; internal set; }
    }
}
