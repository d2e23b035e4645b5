/*
 * Simulates purchase persistence for editor runs with no receipts or validation. It stores only
 * the ids of purchased non-consumable products as a semicolon-separated PlayerPrefs string. Init
 * reads that list and marks matching products purchased. ProductPurchased and ProductConsumed flip
 * the flag and rewrite the whole list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.Purchasing;

namespace DRARITEC.IAP
{
    internal class EditorPurchaseStorage : IPurchaseStorage
    {
        private const string Key = "TempData2";

        private List<ProductWrapper> _products;

        public void Init(ITimeProvider timeProvider, IEnumerable<ProductWrapper> products)
        {
           _products = products.ToList(); 
           SyncPurchaseState();
        }

        public void SyncPurchaseState()
        {
            var data = PlayerPrefs.GetString(Key, string.Empty);
            // A missing or empty key leaves every product at its current IsPurchased value.
            if (string.IsNullOrEmpty(data))
            {
                Debug.Log("[IAP] Key not found");
                return;
            }

            // E.g. "a;b;" yields two ids; the empty entry after the trailing ';' is dropped.
            var ids = data.Split(new[] {';'}, StringSplitOptions.RemoveEmptyEntries);
            foreach (var id in ids)
            {
                var product = _products.FirstOrDefault(p => p.Id == id);
                if (product == null)
                {
                    Debug.Log("[IAP] Product \"" + id + "\" not found");
                    continue;
                }

                // Listed ids are only ever set to purchased here; unlisted products are not reset
                // to false.
                product.IsPurchased = true;
            }
        }

        public void ProductPurchased(ProductWrapper product)
        {
            product.IsPurchased = true;
            StorePurchaseState();
        }

        public void ProductConsumed(ProductWrapper product)
        {
            product.IsPurchased = false;
            StorePurchaseState();
        }

        private void StorePurchaseState()
        {
            var builder = new StringBuilder();
            foreach (var p in _products)
            {
                // Consumables are never written, so after a restart a bought consumable is not
                // marked purchased.
                if (p.ProductType != ProductType.Consumable && p.IsPurchased)
                {
                    builder.Append(p.Id).Append(";");
                }
            }

            PlayerPrefs.SetString(Key, builder.ToString());
            PlayerPrefs.Save();
        }
    }
}
