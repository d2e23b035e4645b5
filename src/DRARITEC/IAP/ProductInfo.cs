/*
 * Describes one store product by its id and product type, and turns it into the Unity Purchasing
 * ProductDefinition used when the store is configured.
 */
using UnityEngine.Purchasing;

namespace DRARITEC.IAP
{
    public class ProductInfo
    {
        public ProductInfo(string id, ProductType productType)
        {
            Id = id;
            ProductType = productType;
        }

        public string Id { get; private set; }

        public ProductType ProductType { get; private set; }

        /// <summary>
        /// Every subscription length is a store Subscription.
        /// </summary>
        public ProductDefinition ToProductDefinition()
        {
            switch (ProductType)
            {
                case ProductType.Consumable:
                    return new ProductDefinition(Id, UnityEngine.Purchasing.ProductType.Consumable);
                case ProductType.NonConsumable:
                    return new ProductDefinition(Id, UnityEngine.Purchasing.ProductType.NonConsumable);
                // Anything not matched above lands here too, so the method always returns a
                // definition and never throws.
                default:
                    return new ProductDefinition(Id, UnityEngine.Purchasing.ProductType.Subscription);
            }
        }
    }
}
