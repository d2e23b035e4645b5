/*
 * Drives two purchase storages directly. Each Load acts as a new run: it rebuilds the product
 * wrappers and calls Init again, so only what a storage persisted survives. The Android storage
 * keeps receipts and clears a consumable's receipt when it is consumed. The editor storage
 * persists only a non-consumable's purchased state.
 */
using DRARITEC.IAP;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The Unity IAP path's storages, driven directly: the program runs the Huawei store instead.
	/// </summary>
	public class StoreStorageTests : GameTest
	{
		/// <summary>
		/// New wrappers on every call, so no state carries over in memory between loads.
		/// </summary>
		static ProductWrapper[] Products() => new[]
		{
			new ProductWrapper(new ProductInfo("full", ProductType.NonConsumable)),
			new ProductWrapper(new ProductInfo("coins", ProductType.Consumable))
		};

		static ProductWrapper[] Load(IPurchaseStorage storage)
		{
			// Runs before Init, so each Load starts the storage as a fresh run would.
			NewProcess();
			var products = Products();
			storage.Init(new DefaultTimeProvider(), products);
			return products;
		}

		[Fact]
		public void ReceiptsAreSavedAndLoadedAndAConsumedOneIsCleared()
		{
			var storage = new AndroidPurchaseStorage();
			var p = Load(storage);
			p[0].Receipt = "r-full";
			p[1].Receipt = "r-coins";
			storage.ProductPurchased(p[0]);
			storage.ProductPurchased(p[1]);
			// Storing a receipt does not by itself mark the product purchased here.
			Assert.False(p[0].IsPurchased);

			p = Load(storage);
			Assert.Equal(new[] { "r-full", "r-coins" }, new[] { p[0].Receipt, p[1].Receipt });
			Assert.False(p[0].IsPurchased);
			storage.ProductConsumed(p[0]);
			storage.ProductConsumed(p[1]);
			// Consuming a non-consumable leaves its receipt in place.
			Assert.Equal("r-full", p[0].Receipt);
			Assert.Null(p[1].Receipt);

			p = Load(storage);
			Assert.Equal("r-full", p[0].Receipt);
			Assert.Null(p[1].Receipt);
		}

		[Fact]
		public void TheEditorStorageKeepsOnlyNonConsumables()
		{
			var storage = new EditorPurchaseStorage();
			var p = Load(storage);
			storage.ProductPurchased(p[0]);
			storage.ProductPurchased(p[1]);
			// The consumable is marked purchased in memory, but the next Load shows it was not
			// kept.
			Assert.True(p[1].IsPurchased);

			p = Load(storage);
			Assert.True(p[0].IsPurchased);
			Assert.False(p[1].IsPurchased);
			storage.ProductConsumed(p[0]);

			p = Load(storage);
			// Consuming the non-consumable clears its stored purchase.
			Assert.False(p[0].IsPurchased);
		}
	}
}
