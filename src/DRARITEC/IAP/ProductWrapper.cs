using UnityEngine.Purchasing;

namespace DRARITEC.IAP
{
    /// <summary>
    /// Id and type come from the ProductInfo; the rest from the store Product, which is null until
    /// the store is initialized. IsPurchased and Receipt are kept by the purchase storage.
    /// </summary>
    internal class ProductWrapper : IProduct
    {
        private readonly ProductInfo _info;

        public ProductWrapper(ProductInfo info)
        {
            _info = info;
        }

        public Product Product { get; set; }

        public string Receipt { get; set; }

        public string Id { get { return _info.Id; } }

        public bool CanBePurchased { get { return Product != null && Product.availableToPurchase; } }

        public bool IsPurchased { get; set; }

        public string LocalizedTitle { get { return Product == null ? null : Product.metadata.localizedTitle; } }

        public string LocalizedDescription { get { return Product == null ? null : Product.metadata.localizedDescription; } }

        public string LocalizedPrice { get { return Product == null ? null : Product.metadata.localizedPriceString; } }

        public string Currency { get { return Product == null ? null : Product.metadata.isoCurrencyCode; } }

        public float Price { get { return Product == null ? 0f : (float)Product.metadata.localizedPrice; } }

        public string TransactionId { get { return Product == null ? null : Product.transactionID; } }

        public ProductType ProductType { get { return _info.ProductType; } }

        public override string ToString()
        {
            return Id;
        }
    }
}
