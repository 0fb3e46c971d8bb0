// Stand-in for Unity IAP's ConfigurationBuilder: a plain stand-in collecting the product ids to sell.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public class ConfigurationBuilder
    {
        internal readonly List<string> productIds = new List<string>();

        private ConfigurationBuilder()
        {
        }

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        /// <summary>
        /// Adds a product the store offers under this id.
        /// </summary>
        public ConfigurationBuilder AddProduct(string id)
        {
            productIds.Add(id);
            return this;
        }
    }
}
