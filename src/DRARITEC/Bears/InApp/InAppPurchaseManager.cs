/*
 * Maps game-side purchase names, such as scene names, to store product ids read from a CSV
 * resource, and wraps the IAPManager singleton. Init loads that table, subscribes to IAPManager
 * events, starts the store with four non-consumable products and caches the product list. Queries
 * refresh the cache before checking ownership. Purchase shows a fader and, after a short delay,
 * launches the store purchase. The result handlers refresh the cache, hide the fader and report
 * through OnPurchaseSuccess, which gets the purchased names or null, and
 * OnRestorePurchaseFinished. A failed Init removes every handler and retries after ten seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DRARITEC.UI;
using DRARITEC.Utils;
using DRARITEC.Statistics;
using DRARITEC.IAP;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace DRARITEC.Bears.InApp
{
    /// <summary>
    /// Holds one row of the in-app table: the game-side name and the store product id it unlocks.
    /// </summary>
    [Serializable]
    public class InAppInfo
    {
        public string PurchaseObj;
        public string PurchaseIdendificator;
    }
    public class InAppPurchaseManager : SceneObject
    {
        public const string AllInApps = "AllInApps";

        private readonly string InAppInfo = "Config/Generated/InAppInfo.csv";
        /// <summary>
        /// It gets the names mapped to the bought product on success, or null on cancel or failure,
        /// so subscribers treat null as "not bought".
        /// </summary>
        public event Action<string[]> OnPurchaseSuccess;
        public event Action<bool> OnRestorePurchaseFinished;
        [Dependency]
        public UIController UiController { private get; set; }
        [Dependency]
        public StatsCollector Stats { private get; set; }

        private InAppInfo[] _inAppInfos;

        private IProduct[] _products;

        public IProduct CurrentProduct { get; set; }

        public override void Awake ()
        {
            base.Awake();

            DontDestroyOnLoad(gameObject);
        }

        public bool Inited
        {
            get { return IAPManager.Instance.Inited; }
        }

        public bool PurchaseInProgress { get { return IAPManager.Instance.PurchaseInProgress; } }

        public void Init()
        {
            LoadInApp();
            Debug.Log("Init IAPManager");

            IAPManager.Instance.InitSucceeded += InitSucceeded;
            IAPManager.Instance.InitFailed += InitFailed;
            IAPManager.Instance.PurchaseSucceeded += PurchaseSucceeded;
            IAPManager.Instance.PurchaseCanceled += PurchaseCanceled;
            IAPManager.Instance.PurchaseFailed += PurchaseFailed;
            IAPManager.Instance.RestoreSucceeded += RestoreSucceeded;
            IAPManager.Instance.RestoreFailed += RestoreFailed;

			string platform = "6";
			IAPManager.Instance.Init(platform, new DefaultTimeProvider()
                , new ProductInfo("com.fenbemex.bebebearsfree.getall", ProductType.NonConsumable)
                , new ProductInfo("com.fenbemex.bebebearsfree.allminigame", ProductType.NonConsumable)
                , new ProductInfo("com.fenbemex.bebebearsfree.foxy", ProductType.NonConsumable)
                , new ProductInfo("com.fenbemex.bebebearsfree.tucha", ProductType.NonConsumable));

            UpdateProducts();
        }

        public IProduct GetProductByPurchaseName(string purchaseName)
        {
            var id = GetPurchaseIdendificator(purchaseName);
            // This returns null both when the name has no table row and when its id is not among
            // the cached products.
            return id == null ? null : _products.FirstOrDefault(p => p.Id == id);
        }

        /// <summary>
        /// Example: a name with no table row returns true and is free content. A mapped name whose
        /// product is missing from the cache returns false.
        /// </summary>
        public bool IsPurchased(string purchaseName)
        {
            if (IsEverythingUnlocked())
            {
                return true;
            }

            var purchaseIdendificator = GetPurchaseIdendificator(purchaseName);
            print("GetPurchaseIdendificator " + purchaseIdendificator);

            if (string.IsNullOrEmpty(purchaseIdendificator))
            {
                return true;
            }

            var product = _products.FirstOrDefault(p => p.Id == purchaseIdendificator);
            print("Product " + (product != null ? product.Id : null));

            return product != null && product.IsPurchased;
        }

        public bool IsEverythingUnlocked()
        {
            // The cache is refreshed first so that a purchase or restore made since the last query
            // is seen.
            UpdateProducts();

            var fullVersion = _products.FirstOrDefault(p => p.Id == GetPurchaseIdendificator(AllInApps));

            if (fullVersion != null && fullVersion.IsPurchased)
            {
                return true;
            }

            // Without the full-version product bought, everything counts as unlocked when every
            // other product is bought. An empty product list also yields true, since All over no
            // items is true. Example: the full version is not bought but the other three products
            // are, so this returns true.
            return _products.Where(p => fullVersion == null || p.Id != fullVersion.Id).All(p => p.IsPurchased);
        }

        public void Purchase(string purchaseName)
        {
            Purchase(GetProductByPurchaseName(purchaseName));
        }

        public void Purchase(IProduct product)
        {
            // This runs as a coroutine so the half-second wait before launching does not block the
            // frame.
            StartCoroutine(Purchaseing(product));
        }

        public void RestorePurchases()
        {
            IAPManager.Instance.RestorePurchases();
        }

        private IEnumerator Purchaseing(IProduct product)
        {
            Debug.Log("Purchasing: " + (product != null ? product.Id : null));

            // An unknown purchase name arrives here as null and ends quietly, with no fader and no
            // event.
            if (product == null)
            {
                yield break;
            }

            Stats.StartPurchase(product);
            // The fader stays up until PurchaseSucceeded, PurchaseCanceled or PurchaseFailed hides
            // it.
            StartCoroutine(UiController.ShowFader(1));
            yield return new WaitForSeconds(0.5f);

            IAPManager.Instance.LaunchPurchase(product);
        }

        public bool HasInternetConnection()
        {
            // Only LAN/Wi-Fi or carrier data counts; NotReachable returns false.
            return Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork || Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork;
        }

        public void OnDestroy()
        {
            // The init handlers are not removed here because InitSucceeded and InitFailed already
            // detach them.
            if (Inited)
            {
                IAPManager.Instance.PurchaseSucceeded -= PurchaseSucceeded;
                IAPManager.Instance.PurchaseCanceled -= PurchaseCanceled;
                IAPManager.Instance.PurchaseFailed -= PurchaseFailed;
                IAPManager.Instance.RestoreSucceeded -= RestoreSucceeded;
                IAPManager.Instance.RestoreFailed -= RestoreFailed;
            }
        }

        private void LoadInApp()
        {
            var inAppInfoAss = Resources.Load(InAppInfo) as TextAsset;
            var reader = new StringReader(inAppInfoAss.text);

            using (reader)
            {
                // The first line is read and dropped as the header row.
                var line = reader.ReadLine();
                var inAppInFos = new List<InAppInfo>();
                while ((line = reader.ReadLine()) != null)
                {
                    // Each row must have at least two ';'-separated fields, for example "A;B"
                    // gives name A and id B.
                    var parts = line.Split(';');
                    inAppInFos.Add(new InAppInfo {PurchaseObj = parts[0], PurchaseIdendificator = parts[1]});
                }

                _inAppInfos = inAppInFos.ToArray();
            }
        }

        private string GetPurchaseIdendificator(string purchaseObj)
        {
            // When a name appears twice, the first row wins.
            var result = _inAppInfos.FirstOrDefault(inApp => inApp.PurchaseObj == purchaseObj);
            return result != null ? result.PurchaseIdendificator : null;
        }

        private void InitSucceeded()
        {
            Debug.Log("Init IAPManager Succeeded");
            IAPManager.Instance.InitSucceeded -= InitSucceeded;
            IAPManager.Instance.InitFailed -= InitFailed;
            UpdateProducts();
        }

        private void InitFailed()
        {
            Debug.LogError("Init IAPManager Failed");
            IAPManager.Instance.InitSucceeded -= InitSucceeded;
            IAPManager.Instance.InitFailed -= InitFailed;
            IAPManager.Instance.PurchaseSucceeded -= PurchaseSucceeded;
            IAPManager.Instance.PurchaseCanceled -= PurchaseCanceled;
            IAPManager.Instance.PurchaseFailed -= PurchaseFailed;
            IAPManager.Instance.RestoreSucceeded -= RestoreSucceeded;
            IAPManager.Instance.RestoreFailed -= RestoreFailed;

            // Init reloads the table and subscribes again, which is why every handler is removed
            // above first; without that, each retry would add duplicate handlers.
            Invoke("Init", 10f);
        }

        private void PurchaseSucceeded(IProduct product)
        {
            Debug.Log("Purchase succeeded: " + product);

            Stats.SuccessPurchase(product);
            UpdateProducts();
            StartCoroutine(UiController.HideFader());
            if (OnPurchaseSuccess != null)
            {
                // Several names can map to one product id, so one purchase can unlock several
                // names at once.
                var parts = _inAppInfos
                    .Where(inApp => inApp.PurchaseIdendificator == product.Id)
                    .Select(p => p.PurchaseObj).ToArray();
                OnPurchaseSuccess(parts);
            }
        }

        private void PurchaseCanceled(IProduct product)
        {
            Debug.Log("Purchase cancel. Product: " + product.Id);
            Stats.DenyPurchase(product);
            StartCoroutine(UiController.HideFader());
            if (OnPurchaseSuccess != null)
            {
                OnPurchaseSuccess(null);
            }
        }

        private void PurchaseFailed(IProduct product)
        {
            Debug.Log("Purchase failed. Product: " + product.Id);
            Stats.DenyPurchase(product);

            // When the game is not loaded yet, no message is shown, the fader is not hidden and no
            // event is raised.
            if (UiController.GameIsLoaded)
            {
                StartCoroutine(UiController.HideFader());
                UiController.ShowMessage(Localization.Get("ERROR"), Localization.Get("PURCHASE_FAILED"), MessagePopup.MessagePopupButtonEnum.CloseButton);
                if (OnPurchaseSuccess != null)
                {
                    OnPurchaseSuccess(null);
                }
            }
        }

        private void RestoreSucceeded()
        {
            Debug.Log("Restore finished successfully");

            UpdateProducts();
            if (OnRestorePurchaseFinished != null)
            {
                OnRestorePurchaseFinished(true);
            }
        }

        private void RestoreFailed()
        {
            Debug.Log("Restore failed");

            UpdateProducts();
            if (OnRestorePurchaseFinished != null)
            {
                OnRestorePurchaseFinished(false);
            }
        }

        private void UpdateProducts()
        {
            _products = IAPManager.Instance.GetProducts().ToArray();
        }
    }
}
