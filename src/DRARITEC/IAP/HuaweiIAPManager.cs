/*
 * Implements IIAPManager for Huawei payments. It loads product definitions and credentials from
 * JSON resources, wraps each product, and restores purchase flags from HuaweiPurchaseStorage.
 * Purchases and status checks go through HuaweiPurchaseHelper, which passes a string dictionary of
 * product fields, the request ID and the credentials to Java. Each launched purchase is recorded
 * in a TransactionQueue keyed by request ID. Queued entries are checked one at a time after Init,
 * before a new purchase and when the pay activity closes.
 */
using DRARITEC.IAP;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

namespace DRARITEC.IAP
{
    public class HuaweiIAPManager : IIAPManager
    {
        public event Action InitSucceeded;
        public event Action InitFailed;

        public event Action<IProduct> PurchaseSucceeded;
        public event Action<IProduct> PurchaseFailed;
        public event Action<IProduct> PurchaseCanceled;

        public event Action RestoreSucceeded;
        public event Action RestoreFailed;
        public event Action<bool> NeedParentalControl;

        private ITimeProvider _timeProvider;
        private HuaweiPurchaseStorage _storage;

        /// <summary>
        /// Raw JSON fields for each product, keyed by the Id field. They are kept so payment
        /// dictionaries can be rebuilt for any product later.
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> _productsInfo;
        /// <summary>
        /// Wrappers keyed by Id. Callbacks look products up here, so an ID that is not present
        /// throws KeyNotFoundException.
        /// </summary>
        private Dictionary<string, HuaweiProductWrapper> _products;

        private string _appId;
        private string _payId;
        private string _publicKey;
        private string _privateKey;

        private static readonly string TAG = "[HuaweiIAPManager]";

        /// <summary>
        /// Name of the product ID field in the Products JSON. It is also used to read the ID back
        /// out of generated payment dictionaries.
        /// </summary>
        private string _id = "Id";

        public bool Inited { get; private set; }
        public bool PurchaseInProgress { get; private set; }
        public bool RestoreInProgress { get; private set; }

        /// <summary>
        /// Order matters: InitKeys and InitProducts fill the fields that
        /// GenerateHuaweiPaymentInformation needs. _timeProvider and _storage must be set before
        /// CreateProducts, because it calls _storage.Init. Inited becomes true once the queued
        /// checks have been dispatched, but their results arrive later. A missing resource or key
        /// throws before Inited is set.
        /// </summary>
        public void Init(string validationAppId, ITimeProvider timeProvider, params ProductInfo[] productInfos)
        {
            InitKeys();
            _productsInfo = InitProducts();
            _timeProvider = timeProvider;
            _storage = new HuaweiPurchaseStorage();
            _products = CreateProducts(_productsInfo);
            CheckPurchaseStatusOfQueuedTransactionsRecursive();
            Debug.Log("[IAP] IAP initialized successfully");
            Inited = true;
            if (InitSucceeded != null)
            {
                InitSucceeded();
            }
        }

        /// <summary>
        /// Checks every product under a fresh random request ID. Each result marks that product
        /// purchased or not purchased in storage and raises RestoreSucceeded or RestoreFailed, once
        /// per product.
        /// </summary>
        private void CheckPurchaseStatus(Dictionary<string, HuaweiProductWrapper> products)
        {
            foreach (var item in products)
            {
                var productInformation = GenerateHuaweiPaymentInformation(item.Value);
                HuaweiPurchaseHelper helper = new HuaweiPurchaseHelper();
                helper.CheckPurchase(productInformation, (bool success, string id) =>
                {
                    if (success)
                    {
                        var product = _products[id];
                        _storage.ProductPurchased(product);
                        if (RestoreSucceeded != null)
                        {
                            RestoreSucceeded.Invoke();
                        }
                    }
                    else
                    {
						var product = _products[id];
                        _storage.ProductCacnceled(product);
                        if (RestoreFailed != null)
                        {
                            RestoreFailed.Invoke();
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Builds the wrappers, then lets storage apply the saved purchase flags before logging
        /// them, so the log shows the restored state.
        /// </summary>
        private Dictionary<string, HuaweiProductWrapper> CreateProducts(Dictionary<string, Dictionary<string, string>> productsInfo)
        {
            Debug.Log("[IAP] Creating products...");

            var products = new Dictionary<string, HuaweiProductWrapper>();
            foreach (var productInformation in productsInfo)
            {
                var product = new HuaweiProductWrapper(productInformation.Value);
                products.Add(product.Id, product);
            }
            _storage.Init(_timeProvider, products.Values);

            var stringBuilder = new StringBuilder();
            foreach (var kv in products)
            {
                stringBuilder.AppendLine("Id: " + kv.Value.Id + ". Purchased: " + kv.Value.IsPurchased);
            }
            Debug.Log("[IAP] Products: " + System.Environment.NewLine + stringBuilder.ToString());

            return products;
        }

        /// <summary>
        /// Parses the Products resource as a JSON array of objects whose values deserialize to
        /// strings. Each object needs an Id field, and a repeated Id throws ArgumentException on
        /// Add.
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> InitProducts()
        {
            Dictionary<string, Dictionary<string, string>> productsDictainary = new Dictionary<string, Dictionary<string, string>>();
            TextAsset productFile = Resources.Load("DRARITECHuaweiPay/Products") as TextAsset;
            JArray productArray = JArray.Parse(productFile.text);

            foreach (JToken product in productArray)
            {
                var productOptions = JsonConvert.DeserializeObject<Dictionary<string, string>>(product.ToString());
                string productId = productOptions[_id];
                productsDictainary.Add(productId, productOptions);
            }
            return productsDictainary;
        }

        /// <summary>
        /// Reads the Keys resource as a flat JSON object. If any of the four entries is missing,
        /// KeyNotFoundException is thrown.
        /// </summary>
        private void InitKeys()
        {
            TextAsset keysFile = Resources.Load("DRARITECHuaweiPay/Keys") as TextAsset;
            var keys = JsonConvert.DeserializeObject<Dictionary<string, string>>(keysFile.text);
            _appId = keys["Appid"];
            _payId = keys["PayID"];
            _publicKey = keys["PaymentPublicKey"];
            _privateKey = keys["PaymentPrivateKey"];
            Debug.Log(TAG + " Keys Inited");
        }

        public IEnumerable<IProduct> GetProducts()
        {
            return _products.Values.Cast<IProduct>();
        }

        /// <summary>
        /// The guards throw IAPException in this order: not initialised, another purchase pending,
        /// product not purchasable. PurchaseInProgress is cleared only in the completion callback,
        /// so further purchases stay blocked until Java reports success or failure.
        /// </summary>
        public void LaunchPurchase(IProduct product)
        {
            Debug.Log("[IAP] Starting purchase product " + product);

            if (!Inited)
            {
                throw new IAPException("IAP is not initialized");
            }
            if (PurchaseInProgress)
            {
                throw new IAPException("Purchase already in progress");
            }
            if (!product.CanBePurchased)
            {
                throw new IAPException("Product can't be purchased");
            }
            PurchaseInProgress = true;

            // Throws InvalidCastException for any IProduct implementation other than
            // HuaweiProductWrapper.
            HuaweiProductWrapper wrapper = (HuaweiProductWrapper)product;

            var information = GenerateHuaweiPaymentInformation(product);
            var transactionHistory = new TransactionQueue();
            // Earlier queued transactions are sent for checking first. Their results arrive
            // asynchronously and do not delay this purchase.
            if (!transactionHistory.isEmpty())
            {
                CheckPurchaseStatusOfQueuedTransactionsRecursive();
            }
            // Recorded under the generated request ID before the purchase is launched, so the
            // check that runs when the pay activity closes can find it even if no pay result
            // arrives.
            transactionHistory.addTransaction(information["requestId"], information[_id]);

            HuaweiPurchaseHelper helper = new HuaweiPurchaseHelper();
            helper.LaunchPurchase(information, (bool success) =>
            {
                if (success)
                {
                    if (PurchaseSucceeded != null)
                    {
                        _storage.ProductPurchased(wrapper);
                        PurchaseSucceeded.Invoke(product);
                    }
                }
                else if (PurchaseFailed != null)
                {
                    PurchaseFailed.Invoke(product);
                }
                // Cleared for both outcomes, after the events have been raised.
                PurchaseInProgress = false;
            },
            () => 
            {
                // on return from payment
                if (!transactionHistory.isEmpty())
                {
                    CheckPurchaseStatusOfQueuedTransactionsRecursive();
                }
            });
        }

        /// <summary>
        /// Processes the queue one entry at a time. It checks the first request ID, and in the
        /// callback deletes that entry and recurses, so each check starts only after the previous
        /// result arrives. The entry is deleted whether or not the product turned out purchased,
        /// and the recursion stops when the queue reports empty.
        /// </summary>
        private void CheckPurchaseStatusOfQueuedTransactionsRecursive()
        {
            var transactionHistory = new TransactionQueue();
            if (!transactionHistory.isEmpty())
            {
                var firstTransaction = transactionHistory.getAllQueuedTransactions().First();
                var idOfPendingProduct = firstTransaction.Value;
                var requestId = firstTransaction.Key;
                var productToCheck = _products[idOfPendingProduct];
                // Reuses the stored request ID, so Java checks the same order that was launched
                // instead of a new one.
                var productToCheckInfo = GenerateHuaweiPaymentInformation(productToCheck, requestId);
                Debug.Log("[IAP] check purchace status: " + idOfPendingProduct + " : " + requestId);

                HuaweiPurchaseHelper helper = new HuaweiPurchaseHelper();
                helper.CheckPurchase(productToCheckInfo, (bool purchaced, string requestIDorEmpty) =>
                {
                    if (purchaced)
                    {
                        _storage.ProductPurchased(productToCheck);
                        if (RestoreSucceeded != null) { RestoreSucceeded.Invoke(); }
                    }
                    transactionHistory.DeleteTransaction(requestId);
                    CheckPurchaseStatusOfQueuedTransactionsRecursive();
                });
            }
        }

        /// <summary>
        /// Copies the product's JSON fields and adds the request ID plus the merchant, app and key
        /// values from InitKeys. The collection initializer uses Add, so it throws
        /// ArgumentException if the product JSON already contains one of these keys.
        /// </summary>
        private Dictionary<string, string> GenerateHuaweiPaymentInformation(IProduct product, string requestID)
        {
            return new Dictionary<string, string>(_productsInfo[product.Id])
            {
                { "requestId",   requestID },
                { "merchantId",  _payId },
                { "applicationID", _appId   },
                { "publicKey",   _publicKey},
                { "privateKey",  _privateKey}
            };
        }

        private Dictionary<string, string> GenerateHuaweiPaymentInformation(IProduct product)
        {
            return GenerateHuaweiPaymentInformation(product, GenerateRandomTransactionId());
        }

        /// <summary>
        /// Produces a millisecond timestamp followed by a number from 100000 to 200000. For
        /// example, if Range returns 0.25, then 1.25 * 100000 gives 125000, which is appended to
        /// the timestamp.
        /// </summary>
        private string GenerateRandomTransactionId()
        {
            int randomNumber = (int)((UnityEngine.Random.Range(0.0f, 1.0f) + 1) * 100000);
            return DateTime.Now.ToString("yyyyMMddhhmmssfff") + randomNumber;
        }

        /// <summary>
        /// RestorePurchases, ContinueTransaction and CancelTransaction only log a message and do
        /// nothing else.
        /// </summary>
        public void RestorePurchases()
        {
            Debug.Log("[IAP] HuaweiIAPManager not support RestorePurchases");
        }

        public void ContinueTransaction()
        {
            Debug.Log("[IAP] HuaweiIAPManager not support ContinueTransaction");
        }

        public void CancelTransaction()
        {
            Debug.Log("[IAP] HuaweiIAPManager not support CancelTransaction");
        }
    }
}
