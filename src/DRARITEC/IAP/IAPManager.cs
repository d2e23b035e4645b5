/*
 * Drives Unity IAP. Init builds product wrappers, loads their saved state through
 * AndroidPurchaseStorage, sets the Google Play key and starts UnityPurchasing with this object as
 * store listener. After OnInitialized attaches store products, a purchase runs LaunchPurchase,
 * then a validator ping, then the store purchase, then ProcessPurchase. ProcessPurchase validates
 * asynchronously, records the purchase, notifies listeners, confirms the pending transaction and
 * clears consumables. PurchaseInProgress and a non-null restorer block overlapping purchases and
 * restores until the callbacks clear them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;
using UnityEngine.Purchasing.Security;

namespace DRARITEC.IAP
{
	internal class IAPManager : MonoBehaviour, IStoreListener, IIAPManager
	{
		/// <summary>
		/// Created lazily on first access as a HuaweiIAPManager, not as this component.
		/// </summary>
		private static IIAPManager _instance;

		public static IIAPManager Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new HuaweiIAPManager();
				}

				return _instance;
			}
		}

		public void Awake()
		{
			// Keeps this listener alive across scene loads so store callbacks still reach it.
			DontDestroyOnLoad(this);
		}

		private IStoreController _storeController;
		private IAppleExtensions _appleExtensions;
		private PurchaseValidator _validator;
		private PurchaseRestorer _restorer;
		private Dictionary<string, ProductWrapper> _products;
		private IPurchaseStorage _storage;
		private ITimeProvider _timeProvider;

		public bool Inited { get; private set; }

		public bool PurchaseInProgress { get; private set; }

		/// <summary>
		/// A restore counts as running exactly while a restorer exists; OnTransactionsRestored sets
		/// it back to null.
		/// </summary>
		public bool RestoreInProgress { get { return _restorer != null; } }
		
		public event Action InitSucceeded;

		public event Action InitFailed;

		public event Action<IProduct> PurchaseSucceeded;

		public event Action<IProduct> PurchaseFailed;

		public event Action<IProduct> PurchaseCanceled;

		public event Action RestoreSucceeded;

		public event Action RestoreFailed;
		
		public void Init(string validationAppId, ITimeProvider timeProvider, params ProductInfo[] productInfos)
		{
			_validator = new PurchaseValidator(validationAppId);
			_timeProvider = timeProvider;

			// Storage must exist before CreateProducts, which initializes it with the new
			// wrappers.
			_storage = new AndroidPurchaseStorage();
			CreateProducts(productInfos);
			var module = StandardPurchasingModule.Instance();
			var builder = ConfigurationBuilder.Instance(module);
			// Mock billing for the Microsoft store is on only in debug builds.
			builder.Configure<IMicrosoftConfiguration>().useMockBillingSystem = UnityEngine.Debug.isDebugBuild;

			// The Google Play public key is the base64 form of the same key bytes the receipt
			// validator uses.
			string base64EncodedPublicKey = Convert.ToBase64String(GooglePlayTangle.Data());
			builder.Configure<IGooglePlayConfiguration>().SetPublicKey(base64EncodedPublicKey);

			builder.AddProducts(productInfos.Select(p => p.ToProductDefinition()));
			// Initialization is asynchronous; the result arrives in OnInitialized or
			// OnInitializeFailed.
			UnityPurchasing.Initialize(this, builder);
		}

		private void CreateProducts(ProductInfo[] productInfos)
		{
			Debug.Log("[IAP] Creating products...");

			_products = new Dictionary<string, ProductWrapper>();
			foreach (var pinfo in productInfos)
			{
				var product = new ProductWrapper(pinfo);
				// Dictionary.Add throws on a duplicate id, so ids in productInfos must be unique.
				_products.Add(product.Id, product);
			}
			
			// Storage loads saved state before any store product is attached, so the log below
			// reflects stored data only.
			_storage.Init(_timeProvider, _products.Values); 
			
			var builder = new StringBuilder();
			foreach (var p in _products)
			{
				builder.AppendLine("Id: " + p.Value.Id + ". Purchased: " + p.Value.IsPurchased);
			}
			
			Debug.Log("[IAP] Products: " + Environment.NewLine + builder.ToString());
		}

		public void LaunchPurchase(IProduct product) 
		{
			Debug.Log("[IAP] Starting purchase product " + product);
			
			// These checks throw IAPException before any state changes, so a rejected call can be
			// retried.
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

			// The cast needs a product from GetProducts; any other IProduct implementation throws
			// InvalidCastException.
			var productWrapper = (ProductWrapper)product;
			// Set before the asynchronous ping so a second call is rejected while the first is
			// pending.
			PurchaseInProgress = true;
			
			Debug.Log("[IAP] Initiating purchase for " + productWrapper.Id + "...");

			// The store purchase starts only after a successful ping; a failed ping ends the
			// purchase here.
			_validator.Ping(success =>
			{
				if (!success)
				{
					PurchaseInProgress = false;
					if (PurchaseFailed != null)
						PurchaseFailed(productWrapper);
				}
				else
				{
					_storeController.InitiatePurchase(productWrapper.Product); 
				}
			});
		}

		public void RestorePurchases()
		{
			if (!Inited)
			{
				throw new IAPException("IAP is not initialized");
			}

			if (RestoreInProgress)
			{
				throw new IAPException("Restore already in progress");
			}

			Debug.Log("[IAP] Restoring purchases...");

			// Assigning the restorer makes RestoreInProgress true; it reports the end through
			// RestoreFinsihed.
			_restorer = new PurchaseRestorer();
			_restorer.RestoreFinsihed += OnTransactionsRestored;
			_appleExtensions.RestoreTransactions(_restorer.OnTransactionsRestored);
		}

		public IEnumerable<IProduct> GetProducts()
		{
			return _products.Values.Cast<IProduct>();
		}

		void IStoreListener.OnInitialized(IStoreController controller, IExtensionProvider extensions)
		{
			Debug.Log("[IAP] IAP initialized successfully");
			_storeController = controller;

			_appleExtensions = extensions.GetExtension<IAppleExtensions>();
			_appleExtensions.RegisterPurchaseDeferredListener(OnDeferred);

			// Attaches each store product to the wrapper with the same id; store products with no
			// wrapper are only logged.
			foreach (var item in controller.products.all)
			{
				var product = GetProductWrapperById(item.definition.id);
				if (product != null)
				{
					product.Product = item;
				}
				else
				{
					Debug.LogError("[IAP] Product definition not found for product \"" + item.definition.id + "\"");
				}
			}
			
			// Sync runs after store products are attached, so receipts come from the store and not
			// only from saved data.
			_storage.SyncPurchaseState();

			// Inited is set before InitSucceeded fires, so handlers can already launch purchases.
			Inited = true;
			
			if (InitSucceeded != null)
				InitSucceeded();
			
			RevalidateProductsIfNeeded();
		}

		/// <summary>
		/// Handles store receipts for products not yet marked purchased, such as one
		/// ProcessPurchase left unconfirmed because a handler threw. Each such product is validated
		/// again. On success it goes through the same record, notify, confirm and consume steps as
		/// ProcessPurchase; on failure nothing happens.
		/// </summary>
		private void RevalidateProductsIfNeeded()
		{
			Debug.Log("[IAP] Revalidating products");
			
			foreach (var p in _products)
			{
				var product = p.Value;
				// product.Product is read without a null check, so this expects every wrapper to
				// have received a store product in OnInitialized.
				if (!product.Product.hasReceipt || product.IsPurchased)
				{
					Debug.Log("[IAP] Skip revalidating product " + product.Id);
					continue;
				}
				
				Debug.Log("[IAP] Revalidating product " + product.Id);
				_validator.ValidatePurchase(product, success =>
				{
					if (success)
					{
						_storage.ProductPurchased(product);

						try
						{
							if (PurchaseSucceeded != null)
							{
								Debug.Log("[IAP] Notify purchase succeeded: " + product.Id);
								PurchaseSucceeded(product);
							}
							else
							{
								Debug.LogError("[IAP] ********* PurchaseSucceeded callback not set!!! ********* " + product.Id);
							}
						}
						catch (Exception e)
						{
							Debug.LogError("[IAP] Exception in client code: " + e);
							// When a handler throws, the purchase is neither confirmed nor
							// consumed.
							return;
						}

						// Confirmation comes after storage and listeners, so the store keeps the
						// transaction if notification throws.
						_storeController.ConfirmPendingPurchase(product.Product);

						if (product.ProductType == ProductType.Consumable)
						{
							_storage.ProductConsumed(product);
						}
					}
				});
			}
		}

		void IStoreListener.OnInitializeFailed(InitializationFailureReason error)
		{
			UnityEngine.Debug.Log("Billing failed to initialize!");
			switch (error)
			{
				case InitializationFailureReason.AppNotKnown:
					UnityEngine.Debug.LogError("Is your App correctly uploaded on the relevant publisher console?");
					break;
				case InitializationFailureReason.PurchasingUnavailable:
					UnityEngine.Debug.Log("Billing disabled!");
					break;
				case InitializationFailureReason.NoProductsAvailable:
					UnityEngine.Debug.Log("No products available for purchase!");
					break;
			}

			if (InitFailed != null)
				InitFailed();
		}

		/// <summary>
		/// Returns Pending so the store keeps the transaction until the validation callback calls
		/// ConfirmPendingPurchase.
		/// </summary>
		PurchaseProcessingResult IStoreListener.ProcessPurchase(PurchaseEventArgs args)
		{
			var purchase = args.purchasedProduct;
			var purchaseId = purchase.definition.id;

			Debug.Log("[IAP] Process purchase: " + purchaseId + ". Has receipt: " + purchase.hasReceipt +
			          ". Available to purchase: " + purchase.availableToPurchase);

			var productWrapper = GetProductWrapperById(purchaseId);
			// Unknown ids are confirmed at once and reported Complete, without touching
			// PurchaseInProgress.
			if (productWrapper == null)
			{
				Debug.Log("[IAP] Unknown product: " + purchaseId);
				_storeController.ConfirmPendingPurchase(purchase);
				return PurchaseProcessingResult.Complete;
			}

			// During a restore, each processed purchase is reported to the restorer when
			// validation starts and again when it ends.
			if (_restorer != null)
			{
				_restorer.PurchaseValidationStarted(productWrapper);
			}
			
			_validator.ValidatePurchase(productWrapper, success =>
			{
				if (!success)
				{
					// During a restore, failed validations raise no PurchaseFailed; the restorer
					// gets the result instead.
					if (_restorer == null)
						if (PurchaseFailed != null)
							PurchaseFailed(productWrapper);
				}
				else
				{
					_storage.ProductPurchased(productWrapper);

					try
					{
						if (PurchaseSucceeded != null)
						{
							Debug.Log("[IAP] Notify purchase succeeded: " + productWrapper.Id);
							PurchaseSucceeded(productWrapper);
						}
						else
						{
							Debug.LogError("[IAP] ********* PurchaseSucceeded callback not set!!! ********* " + productWrapper.Id);
						}
					}
					catch (Exception e)
					{
						Debug.LogError("[IAP] Exception in client code: " + e);
						// Left unconfirmed so the store delivers it again; the purchase or restore still ends.
						PurchaseInProgress = false;
						if (_restorer != null)
							_restorer.PurchaseValidationFinished(productWrapper, success);
						return;
					}

					_storeController.ConfirmPendingPurchase(productWrapper.Product);

					if (productWrapper.ProductType == ProductType.Consumable)
					{
						_storage.ProductConsumed(productWrapper);
					}
				}

				// Reached on both outcomes except a throwing handler, whose catch block does this
				// cleanup itself.
				PurchaseInProgress = false;

				if (_restorer != null)
				{
					_restorer.PurchaseValidationFinished(productWrapper, success);
				}
			});

			return PurchaseProcessingResult.Pending;
		}

		void IStoreListener.OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
		{
			Debug.Log("[IAP] Purchase failed: " + product.definition.id + ". Reason: " + failureReason);
			var productWrapper = GetProductWrapperById(product.definition.id);
			// Cleared before the id lookup so an unknown product still ends the purchase.
			PurchaseInProgress = false;
			if (productWrapper == null)
			{
				Debug.LogError("[IAP] Unknown product: " + product.definition.id);
			}
			else
			{
				switch (failureReason)
				{
					case PurchaseFailureReason.UserCancelled:
						if (PurchaseCanceled != null)
							PurchaseCanceled(productWrapper);
						break;
					default:
						if (PurchaseFailed != null)
							PurchaseFailed(productWrapper);
						break;
				}
			}
		}
		
		private ProductWrapper GetProductWrapperById(string id)
		{
			if (!_products.TryGetValue(id, out var result))
			{
				return null;
			}
			return result;
		}

		private void OnDeferred(Product item)
		{
			Debug.Log("[IAP] Purchase deferred: " + item.definition.id);
		}

		/// <summary>
		/// Unsubscribes and clears the restorer before raising events, so a handler may start a new
		/// restore.
		/// </summary>
		private void OnTransactionsRestored(bool success)
		{
			_restorer.RestoreFinsihed -= OnTransactionsRestored;
			_restorer = null;
			
			if (success)
			{
				Debug.Log("[IAP] Transactions restored successfully");
				if (RestoreSucceeded != null)
					RestoreSucceeded();
			}
			else
			{
				Debug.Log("[IAP] Restore transactions failed");
				if (RestoreFailed != null)
					RestoreFailed();
			}
		}
	}
}
