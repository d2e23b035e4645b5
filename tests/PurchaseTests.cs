/*
 * Holds ShopTest, the base for shop-facing tests, and the purchase tests themselves. ShopTest
 * steers the hero with held touches, waits for a popup type to reach the top of the UIController,
 * reads label text, and reaches the store manager's private static _instance by reflection so a
 * test can swap in a manager that was never inited. The tests walk to the locked Fox home, buy
 * through HMSPayActivity with a paid or refused answer, and check what InAppPurchaseManager
 * reports, what survives relaunches and what TransactionQueue holds.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using DRARITEC.Bears.InApp;
using DRARITEC.IAP;
using DRARITEC.UI;
using Example;
using JavaStandIns;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Shop tests walk the map as a player does: the hero walks toward a held touch (screen = hero at 640, 360).
	/// </summary>
	public abstract class ShopTest : GameTest
	{
		/// <summary>
		/// Looked up in the scene on each access, so it follows a relaunch.
		/// </summary>
		protected static InAppPurchaseManager Shop => Find<InAppPurchaseManager>();

		protected static void Walk(float x, float y, float seconds)
		{
			Host.TouchDown(new Vector2(x, y));
			// One Step registers the press before time runs, and the touch is held across Run so
			// the hero keeps walking toward it.
			Host.Step();
			Host.Run(seconds);
			Host.TouchUp();
			Host.Run(0.5f);
		}

		protected static T Await<T>(UIController ui, float seconds = 3f) where T : Popup
		{
			// The failure message names the expected type and the popup actually on top; the half
			// second after a match lets the popup finish opening.
			Assert.True(RunUntil(() => ui.CurrentPopup is T, seconds), "no " + typeof(T).Name + ", top: " + ui.CurrentPopup);
			Host.Run(0.5f);
			return (T)ui.CurrentPopup;
		}

		/// <summary>Walks from Kesha's home to Fox's, which is locked: its purchase popup opens.</summary>
		protected static PurchasePopup WalkToFox(UIController ui)
		{
			// A touch at x 380 on the hero's row of 360 walks it sideways for 1.3 seconds, far
			// enough to reach the neighbouring home.
			Walk(380, 360, 1.3f);
			return Await<PurchasePopup>(ui);
		}

		protected static string Text(string name) => GameObject.Find(name).GetComponent<UILabel>().text;

		/// <summary>The process-wide store manager; a new HuaweiIAPManager is one not inited yet.</summary>
		protected static object Store
		{
			// The field is private and static, so reflection is the tests' only way in; setting it
			// replaces the manager for every caller that reads it afterwards.
			get => typeof(IAPManager).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
			set => typeof(IAPManager).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, value);
		}
	}

	public class PurchaseTests : ShopTest
	{
		[Fact]
		public void LockedFoxOffersPurchaseAndTheRefusedPaymentShowsTheError()
		{
			var ui = LeaveHome();
			var told = new List<string[]>();
			// Collects each success notification; a refused payment still raises it once, with a
			// null list, as the later assertion shows.
			Shop.OnPurchaseSuccess += told.Add;
			var shown = 0;
			ui.OnShowedPurchasePopup += () => shown++;
			WalkToFox(ui);
			Assert.Equal(1, shown);
			Assert.Equal("Fox", Text(Scenes.Names.ProductTitle));
			Assert.Equal("Buy for ¥6", Text(Scenes.Names.PriceLabel));

			Click(Scenes.Names.BuyButton);
			Await<MessagePopup>(ui);
			Assert.Equal("Error", Text(Scenes.Names.MessageTitle));
			Assert.Equal("The purchase failed, please try again later.", Text(Scenes.Names.MessageText));
			Assert.NotNull(GameObject.Find(Scenes.Names.MessageCloseButton));
			Assert.Equal(new string[][] { null }, told);
			Assert.False(Shop.IsPurchased("Fox"));
			Assert.True(new TransactionQueue().isEmpty());

			Click(Scenes.Names.MessageCloseButton);
			Await<MapPopup>(ui);
			// Walking away to x 900 and back reopens the popup, so a refused payment leaves Fox
			// locked and still offered.
			Walk(900, 360, 0.5f);
			Walk(380, 360, 0.5f);
			Await<PurchasePopup>(ui);
		}

		[Fact]
		public void BuyingEverySingleProductUnlocksEverything()
		{
			Launch();
			HMSPayActivity.AnswerPaid = true;
			// Each product is bought only after checking that everything is still locked, and the
			// third purchase marks AllInApps bought and removes the offer.
			foreach (var name in new[] { "Fox", "Clod", "Fish" })
			{
				Assert.False(Shop.IsEverythingUnlocked());
				Shop.Purchase(name);
				Host.Run(2f);
			}
			Assert.True(Shop.IsPurchased("AllInApps"));
			Assert.Null(Find<PurchaseFullVersionPopup>());
		}

		[Fact]
		public void TheOfferDoesNotComeBackOverTheFullVersionPurchase()
		{
			var ui = Launch();
			Click(Scenes.Names.BuyFullVersionButton);
			Await<PurchasePopup>(ui);
			// Offline, Buy fails with a message; after it closes, the full-version offer must not
			// reappear over the purchase popup.
			Host.SetReachability(NetworkReachability.NotReachable);
			Click(Scenes.Names.BuyButton);
			Await<MessagePopup>(ui);
			Click(Scenes.Names.MessageCloseButton);
			Await<PurchasePopup>(ui);
			Assert.Null(Find<PurchaseFullVersionPopup>());
		}

		[Fact]
		public void BuyingNeedsTheInternetFirstAndThenAnInitedStore()
		{
			var ui = LeaveHome();
			var popup = WalkToFox(ui);
			Host.SetReachability(NetworkReachability.NotReachable);
			HMSPayActivity.AnswerPaid = true;
			Click(Scenes.Names.BuyButton);
			Await<MessagePopup>(ui);
			Assert.Equal("No internet", Text(Scenes.Names.MessageTitle));
			Click(Scenes.Names.MessageCloseButton);
			// The same popup instance comes back, so the no-internet path keeps the popup rather
			// than replacing it.
			Assert.Same(popup, Await<PurchasePopup>(ui));

			Host.SetReachability(NetworkReachability.ReachableViaCarrierDataNetwork);
			Store = new HuaweiIAPManager();
			Click(Scenes.Names.BuyButton);
			Await<MessagePopup>(ui);
			Assert.Equal("Error", Text(Scenes.Names.MessageTitle));
			// The store that was never inited refuses before anything is queued.
			Assert.True(new TransactionQueue().isEmpty());
		}

		[Fact]
		public void APaidAnswerUnlocksFoxOffersTheSwapAndIsSaved()
		{
			var ui = LeaveHome();
			HMSPayActivity.AnswerPaid = true;
			WalkToFox(ui);
			Click(Scenes.Names.BuyButton);
			Await<EnterMiniGamePopup>(ui);
			Assert.True(Shop.IsPurchased("Fox"));
			Assert.False(Shop.IsPurchased("Clod"));
			Assert.True(new TransactionQueue().isEmpty());

			// After relaunch Fox is still bought, but AllInApps is not, because one product alone
			// does not unlock everything.
			Relaunch();
			Assert.True(Shop.IsPurchased("Fox"));
			Assert.False(Shop.IsPurchased("AllInApps"));
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void QueuedTransactionsAreCheckedAtTheNextStart(bool paid)
		{
			Launch();
			var queue = new TransactionQueue();
			// Two receipts are queued, then the host quits and a fresh process re-registers the
			// scenes, so only persisted state carries them over. The next launch settles them
			// against the answer and empties the queue whether they were paid or not.
			queue.addTransaction("r1", "com.fenbemex.bebebearsfree.foxy");
			queue.addTransaction("r2", "com.fenbemex.bebebearsfree.tucha");
			Host.Quit();
			NewProcess();
			Scenes.RegisterAll();
			HMSPayActivity.AnswerPaid = paid;
			Launch();
			Assert.True(queue.isEmpty());
			Assert.Equal(paid, Shop.IsPurchased("Fox"));
			Assert.Equal(paid, Shop.IsPurchased("Clod"));
		}

		[Fact]
		public void AStoreStartThatFailsIsRetriedWithEachHandlerOnce()
		{
			var ui = LeaveHome();
			// The store reports that its start failed; the shop starts it again ten seconds later.
			typeof(InAppPurchaseManager).GetMethod("InitFailed", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Shop, null);
			// Ten and a half seconds covers the retry delay. The refused Buy then yields a single
			// null entry, showing the retried start did not attach its handlers twice.
			Host.Run(10.5f);
			var told = new List<string[]>();
			Shop.OnPurchaseSuccess += told.Add;
			WalkToFox(ui);
			Click(Scenes.Names.BuyButton);
			Await<MessagePopup>(ui);
			Assert.Equal(new string[][] { null }, told);
		}

		[Fact]
		public void AHuaweiPriceReadsTheSameInAGermanLocale()
		{
			var culture = CultureInfo.CurrentCulture;
			// German uses a comma as the decimal separator, so parsing "6.00" by the current
			// culture would not give 6; the assertion requires culture-independent parsing.
			CultureInfo.CurrentCulture = new CultureInfo("de-DE");
			try
			{
				var product = new HuaweiProductWrapper(new Dictionary<string, string>
					{ { "Id", "foxy" }, { "productName", "Fox" }, { "productDesc", "" }, { "amount", "6.00" } });
				Assert.Equal(6f, product.Price);
			}
			finally
			{
				// Restored in finally so a failing assertion does not leave the culture changed
				// for later tests.
				CultureInfo.CurrentCulture = culture;
			}
		}
	}
}
