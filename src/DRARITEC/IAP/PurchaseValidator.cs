using System;
using UnityEngine;
using UnityEngine.Purchasing.Security;

namespace DRARITEC.IAP
{
    /// <summary>
    /// Checks receipts against the key data of the generated tangles. Callbacks run before the
    /// call returns.
    /// </summary>
    internal class PurchaseValidator
    {
        private readonly string _appId;
        private readonly CrossPlatformValidator _validator;

        public PurchaseValidator(string appId)
        {
            _appId = appId;
            _validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.bundleIdentifier);
        }

        /// <summary>
        /// Answers whether the network is reachable, so a purchase is not started offline.
        /// </summary>
        public void Ping(Action<bool> callback)
        {
            callback(Application.internetReachability != NetworkReachability.NotReachable);
        }

        /// <summary>
        /// Succeeds only when the store receipt holds at least one valid purchase.
        /// </summary>
        public void ValidatePurchase(ProductWrapper product, Action<bool> callback)
        {
            bool valid;
            try
            {
                valid = product.Product != null && _validator.Validate(product.Product.receipt).Length > 0;
            }
            catch (Exception e)
            {
                Debug.LogWarning("[IAP] Receipt of " + product.Id + " for app " + _appId + " is not valid: " + e.Message);
                valid = false;
            }
            callback(valid);
        }
    }
}
