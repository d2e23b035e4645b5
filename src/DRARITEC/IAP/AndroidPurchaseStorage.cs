/*
 * Keeps a fixed product list's purchased state in step with Google Play receipts and saves those
 * receipts in PlayerPrefs between runs. Init loads the saved receipts first and then syncs.
 * SyncPurchaseState prefers the live receipt of an attached store product and marks a product
 * purchased only if validation finds a non-refunded entry. ProductPurchased and ProductConsumed
 * update one product and rewrite the whole saved string. State lives on the shared ProductWrapper
 * objects, so callers see every change at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

namespace DRARITEC.IAP
{
    internal class AndroidPurchaseStorage : IPurchaseStorage
    {
        /// <summary>
        /// PlayerPrefs key holding the serialized receipt list; renaming it leaves earlier saved
        /// receipts unreachable.
        /// </summary>
        private const string ReceiptsKey = "FFCE20FC-45AF-41D9-BEDE-B9415BE01A13";

        /// <summary>
        /// Saved format is Id#Receipt@ per product, e.g. two products give "a#r1@b#r2@";
        /// LoadReceipts splits on these same two delimiters.
        /// </summary>
        private const string PairDelimiter = "@";
        private const string KeyValueDelimiter = "#";
        
        /// <summary>
        /// Same wrapper objects the caller holds; this class writes Receipt and IsPurchased on them
        /// directly.
        /// </summary>
        private List<ProductWrapper> _products;
        private CrossPlatformValidator _validator;

        public void Init(ITimeProvider timeProvider, IEnumerable<ProductWrapper> products)
        {
            // Receipts are checked against the Google Play and Apple key data and the app's bundle
            // identifier.
            _validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.bundleIdentifier);
            _products = products.ToList();
            // Load must come before sync: SyncPurchaseState ends by saving, so syncing first would
            // overwrite the stored string before it was read.
            LoadReceipts();
            SyncPurchaseState();
        }

        public void SyncPurchaseState()
        {
            Debug.Log("[IAP] Sync purchase state");

            var builder = new StringBuilder();

            foreach (var p in _products)
            {
                // Without an attached store product, the receipt loaded from PlayerPrefs is kept
                // as is.
                if (p.Product != null)
                {
                    p.Receipt = p.Product.receipt;
                }

                if (p.Receipt == null)
                {
                    p.IsPurchased = false;
                }
                else
                {
                    p.IsPurchased = IsReceiptValid(p);
                    if (p.IsPurchased)
                    {
                        builder.AppendLine("Product purchased: " + p.Id);
                    }
                }
            }
            
            Debug.Log("[IAP] Purchases' states updated: " + Environment.NewLine + builder.ToString());

            // Saves even when nothing changed, which writes loaded receipts back for products
            // without a store product.
            SaveReceipts();
        }

        public void ProductPurchased(ProductWrapper product)
        {
            Debug.Log("[IAP] Product purchased: " + product);
            if (product.Product != null)
            {
                product.Receipt = product.Product.receipt;
            }
            // Validity is decided from the store product's receipt, so a refunded purchase leaves
            // IsPurchased false while Receipt stays set.
            product.IsPurchased = IsReceiptValid(product);
            SaveReceipts();
        }

        public void ProductConsumed(ProductWrapper product)
        {
            // Only consumables are reset; a null Receipt also drops the product from the next
            // save.
            if (product.ProductType == ProductType.Consumable)
            {
                product.IsPurchased = false;
                product.Receipt = null;
                SaveReceipts();
            }
            else
            {
                Debug.LogError("[IAP] Product " + product.Id + " is not consumable and can't be consumed");
            }
        }

        /// <summary>
        /// Reads the receipt from the attached store product, not from the saved Receipt field. It
        /// returns true at the first validated entry not marked Refunded. An empty result, all
        /// entries refunded, or any exception, including a missing store product, gives false.
        /// </summary>
        private bool IsReceiptValid(ProductWrapper product)
        {
            try
            {
                Debug.Log($"[IAP] Getting purchase date from receipt ({product.Product.receipt}) :");
                var receipts = _validator.Validate(product.Product.receipt);
                foreach (var receipt in receipts)
                {
                    // The cast assumes each validated entry is a Google Play receipt; any other
                    // type throws, is caught, and gives false.
                    var googleReceipt = (GooglePlayReceipt)receipt;
                    Debug.Log("[IAP] Product: " + googleReceipt.productID + ". Date: " + googleReceipt.purchaseDate +
                              ". State: " + googleReceipt.purchaseState);

                    if (googleReceipt.purchaseState == GooglePurchaseState.Refunded)
                    {
                        continue;
                    }

                    return true;
                }

                return false;
            }
            catch (Exception e)
            {
                Debug.LogWarning("[IAP] Can't check receipt for " + product.Id + ":" + e);
                return false;
            }
        }

        private void SaveReceipts()
        {
            var builder = new StringBuilder();
            foreach (var p in _products)
            {
                // Products without a receipt are not written, so a later load leaves their Receipt
                // untouched.
                if (p.Receipt == null)
                {
                    continue;
                }

                builder.Append(p.Id).Append(KeyValueDelimiter).Append(p.Receipt).Append(PairDelimiter);
            }
            
            Debug.Log("[IAP] Saving receipts: " + builder.ToString());
            
            PlayerPrefs.SetString(ReceiptsKey, builder.ToString());
            PlayerPrefs.Save();
        }

        private void LoadReceipts()
        {
            if (!PlayerPrefs.HasKey(ReceiptsKey))
            {
                return;
            }

            var receipts = PlayerPrefs.GetString(ReceiptsKey);
            Debug.Log("[IAP] Loading receipts: " + receipts);
            // RemoveEmptyEntries drops the empty piece after the trailing '@'.
            var pairs = receipts.Split(new string[] {PairDelimiter}, StringSplitOptions.RemoveEmptyEntries);

            foreach (var pair in pairs)
            {
                // tokens[0] is the product id and tokens[1] the receipt; ids not in the current
                // product list are ignored.
                var tokens = pair.Split(new string[] {KeyValueDelimiter}, StringSplitOptions.None);
                var product = _products.FirstOrDefault(p => p.Id == tokens[0]);
                if (product != null)
                {
                    product.Receipt = tokens[1];
                }
            }
        }
    }
}
