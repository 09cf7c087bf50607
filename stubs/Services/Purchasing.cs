// Stand-in for Unity IAP: a store that knows the game's three products and answers that none is
// paid for; not the real store.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public class IAPButton : MonoBehaviour
    {
        public class IAPButtonStoreManager
        {
            static IAPButtonStoreManager instance;

            readonly Dictionary<string, Product> products = new Dictionary<string, Product>
            {
                { "remove_ads", new Product() },
                { "unlock_cooperation", new Product() },
                { "unlock_versus", new Product() }
            };

            public static IAPButtonStoreManager Instance
            {
                get { return instance ?? (instance = new IAPButtonStoreManager()); }
            }

            // null for an id the store doesn't sell.
            public Product GetProduct(string productId)
            {
                products.TryGetValue(productId, out Product product);
                return product;
            }

            // Stub-only, for a test's own call alone (nothing in the game or example calls it):
            // the store answers that this product is paid for.
            public void MarkOwnedForTest(string productId)
            {
                products[productId].hasReceipt = true;
            }

            // All products unpaid again.
            internal static void Reset()
            {
                instance = null;
            }
        }
    }

    public class Product
    {
        public bool hasReceipt { get; internal set; }
    }
}

namespace UnityEngine.Purchasing.Security
{
    // Placeholder so the scripts' `using UnityEngine.Purchasing.Security;` compiles; receipts are not validated.
    public static class SecurityPlaceholder
    {
    }
}

namespace UnityEngine.Purchasing.Extension
{
    // Placeholder so the scripts' `using UnityEngine.Purchasing.Extension;` compiles; no store extensions.
    public static class ExtensionPlaceholder
    {
    }
}
