// Stand-in for Unity IAP's ProductCollection: a plain stand-in over the products the builder was given.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public class ProductCollection
    {
        private readonly Dictionary<string, Product> _byId = new Dictionary<string, Product>();

        internal ProductCollection(IEnumerable<string> ids)
        {
            foreach (var id in ids)
            {
                _byId[id] = new Product(id);
            }
        }

        /// <summary>
        /// Null for an id the builder was not given.
        /// </summary>
        public Product WithID(string id)
        {
            Product product;
            return id != null && _byId.TryGetValue(id, out product) ? product : null;
        }
    }
}
