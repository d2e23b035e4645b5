/*
 * Internal purchase record: initialized with a time source and products, updated on purchase or
 * consumption, and synced on request.
 */
using System.Collections.Generic;

namespace DRARITEC.IAP
{
  internal interface IPurchaseStorage
  {
    void Init(ITimeProvider timeProvider, IEnumerable<ProductWrapper> products);
    void SyncPurchaseState();
    void ProductPurchased(ProductWrapper product);
    void ProductConsumed(ProductWrapper product);
  }
}
