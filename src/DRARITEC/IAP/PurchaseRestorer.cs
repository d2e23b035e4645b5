using System;
using System.Collections.Generic;

namespace DRARITEC.IAP
{
    /// <summary>
    /// Restoring ends when the store has reported and every restored purchase is validated; it
    /// succeeds only if all of these did.
    /// </summary>
    internal class PurchaseRestorer
    {
        private readonly HashSet<ProductWrapper> _validating = new HashSet<ProductWrapper>();
        private bool _storeFinished;
        private bool _success = true;

        public event Action<bool> RestoreFinsihed;

        public void OnTransactionsRestored(bool success)
        {
            _storeFinished = true;
            _success &= success;
            TryFinish();
        }

        public void PurchaseValidationStarted(ProductWrapper product)
        {
            _validating.Add(product);
        }

        public void PurchaseValidationFinished(ProductWrapper product, bool success)
        {
            _validating.Remove(product);
            _success &= success;
            TryFinish();
        }

        private void TryFinish()
        {
            if (_storeFinished && _validating.Count == 0 && RestoreFinsihed != null)
            {
                RestoreFinsihed(_success);
            }
        }
    }
}
