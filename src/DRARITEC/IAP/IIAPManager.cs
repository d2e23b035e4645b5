/*
 * In-app purchase contract: after Init with an app id, a time source and product infos, purchases
 * and restores are launched and reported through events, while flags show initialization and work
 * in progress.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DRARITEC.IAP
{
  public interface IIAPManager
  {
    event Action InitSucceeded;
    event Action InitFailed;
    event Action<IProduct> PurchaseSucceeded;
    event Action<IProduct> PurchaseFailed;
    event Action<IProduct> PurchaseCanceled;
    event Action RestoreSucceeded;
    event Action RestoreFailed;

    bool Inited { get; }
    bool PurchaseInProgress { get; }
    bool RestoreInProgress { get; }

    void Init(string validationAppId, ITimeProvider timeProvider, params ProductInfo[] productInfos);
    IEnumerable<IProduct> GetProducts();
    void LaunchPurchase(IProduct product);
    void RestorePurchases();
  }
}
