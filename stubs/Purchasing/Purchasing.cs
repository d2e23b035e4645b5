// Stand-in for Unity IAP (UnityEngine.Purchasing and UnityEngine.Purchasing.Extension; the plug-in is not
// available here): the store answers unpaid: UnityPurchasing.Initialize always fails with PurchasingUnavailable.
using System;
using System.Collections.Generic;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing
{
	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			// In this stub the listener is called at once, before Initialize returns, and the
			// builder's products are never looked at; Unity IAP reports initialization later,
			// asynchronously.
			listener.OnInitializeFailed(InitializationFailureReason.PurchasingUnavailable);
		}
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
		void ConfirmPendingPurchase(Product product);
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : IStoreExtension;
	}

	public interface IStoreExtension
	{
	}

	public interface IAppleExtensions : IStoreExtension
	{
		void RestoreTransactions(Action<bool> callback);
		void RegisterPurchaseDeferredListener(Action<Product> callback);
	}

	public interface IMicrosoftConfiguration : IStoreConfiguration
	{
		bool useMockBillingSystem { get; set; }
	}

	public interface IGooglePlayConfiguration : IStoreConfiguration
	{
		void SetPublicKey(string key);
	}

	public class StandardPurchasingModule : IPurchasingModule
	{
		private static readonly StandardPurchasingModule Module = new StandardPurchasingModule();

		public static StandardPurchasingModule Instance()
		{
			return Module;
		}
	}

	public class ConfigurationBuilder
	{
		private readonly StoreConfiguration _configuration = new StoreConfiguration();
		private readonly List<ProductDefinition> _products = new List<ProductDefinition>();

		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
		{
			// first and rest are ignored in this stub, so no module shapes the store; Unity IAP
			// builds its store from the modules passed in.
			return new ConfigurationBuilder();
		}

		public T Configure<T>() where T : IStoreConfiguration
		{
			// The Microsoft and the Google Play configuration are the same object here, so a value
			// set through one is seen through the other; any other configuration type throws
			// InvalidCastException.
			return (T)(IStoreConfiguration)_configuration;
		}

		public ConfigurationBuilder AddProducts(IEnumerable<ProductDefinition> products)
		{
			_products.AddRange(products);
			return this;
		}

		private class StoreConfiguration : IMicrosoftConfiguration, IGooglePlayConfiguration
		{
			public bool useMockBillingSystem { get; set; }

			public void SetPublicKey(string key)
			{
			}
		}
	}

	public class ProductDefinition
	{
		public ProductDefinition(string id, ProductType type)
		{
			this.id = id;
			this.type = type;
		}

		public string id { get; private set; }
		public ProductType type { get; private set; }
	}

	public enum ProductType
	{
		Consumable,
		NonConsumable,
		Subscription
	}

	// Only a store that initialized makes products; this one never does.
	public class Product
	{
		private Product()
		{
		}

		public ProductDefinition definition { get; private set; }
		public ProductMetadata metadata { get; private set; }
		public bool availableToPurchase { get; private set; }
		public string transactionID { get; private set; }
		public bool hasReceipt { get; private set; }
		public string receipt { get; private set; }
	}

	public class ProductMetadata
	{
		public string localizedPriceString { get; private set; }
		public string localizedTitle { get; private set; }
		public string localizedDescription { get; private set; }
		public string isoCurrencyCode { get; private set; }
		public decimal localizedPrice { get; private set; }
	}

	public class ProductCollection
	{
		public Product[] all { get; private set; }
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; private set; }
	}

	public enum InitializationFailureReason
	{
		PurchasingUnavailable,
		NoProductsAvailable,
		AppNotKnown
	}

	public enum PurchaseProcessingResult
	{
		Complete,
		Pending
	}

	public enum PurchaseFailureReason
	{
		PurchasingUnavailable,
		ExistingPurchasePending,
		ProductUnavailable,
		SignatureInvalid,
		UserCancelled,
		PaymentDeclined,
		DuplicateTransaction,
		Unknown
	}
}

namespace UnityEngine.Purchasing.Extension
{
	public interface IStoreConfiguration
	{
	}

	public interface IPurchasingModule
	{
	}
}
