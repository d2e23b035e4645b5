/*
 * Persists which products are purchased as a semicolon-separated list of IDs in PlayerPrefs under
 * a fixed key. Init must be called with the product list before any other method, because both
 * loading and saving walk that list. Loading only ever sets flags to true. Every change rewrites
 * the whole list from the current flags and saves it immediately.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

namespace DRARITEC.IAP
{
    class HuaweiPurchaseStorage
    {
        private const string Key = "TempData2";

        private List<HuaweiProductWrapper> _products;

        public HuaweiPurchaseStorage() { }

        public void Init(ITimeProvider timeProvider, IEnumerable<HuaweiProductWrapper> products)
        {
            // Copies the references into a new list, not the objects, so flags changed here are
            // seen through the manager's dictionary too.
            _products = products.ToList();
            SyncPurchaseState();
        }

        public void SyncPurchaseState()
        {
            var storageData = PlayerPrefs.GetString(Key, string.Empty);
            // With no saved string, every flag stays as the wrapper was constructed.
            if (string.IsNullOrEmpty(storageData))
            {
                Debug.Log("[IAP] Key not found");
                return;
            }

            // For example, "a;b;" yields a and b, and the trailing separator produces no empty ID.
            // IDs that are not in the current product list are logged and skipped.
            var savedStates = storageData.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string id in savedStates)
            {
                var product = _products.FirstOrDefault(p => p.Id == id);
                if (product == null)
                {
                    Debug.Log("[IAP] Product \"" + id + "\" not found");
                    continue;
                }
                product.IsPurchased = true;
            }
        }

        public void ProductPurchased(HuaweiProductWrapper product)
        {
            product.IsPurchased = true;
            StorePurchaseState();
        }

        public void ProductConsumed(HuaweiProductWrapper product)
        {
            product.IsPurchased = false;
            StorePurchaseState();
        }
        public void ProductCacnceled(HuaweiProductWrapper product)
        {
            product.IsPurchased = false;
            StorePurchaseState();
        }

        /// <summary>
        /// Rebuilds the list from all products, and consumables are never written. For example,
        /// purchased non-consumables a and b give "a;b;".
        /// </summary>
        private void StorePurchaseState()
        {
            var sb = new StringBuilder();
            foreach (var p in _products)
            {
                if (p.ProductType != ProductType.Consumable && p.IsPurchased)
                {
                    sb.Append(p.Id).Append(";");
                }
            }
            PlayerPrefs.SetString(Key, sb.ToString());
            PlayerPrefs.Save();
        }
    }
}
