/*
 * Covers the full-version offer and the parental gate in front of it. On the map the offer leads
 * straight to the purchase popup. Shown over Fox's purchase popup, it first checks the network and
 * the store, then opens the gate. OpenGate turns the gate's question back into digits by matching
 * each word against localized number names. Entering the digits in order buys everything, while a
 * wrong digit, the close button or Escape cancels once and returns to the map.
 */
using System;
using System.Linq;
using DRARITEC.UI;
using Example;
using JavaStandIns;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class ParentalGateTests : ShopTest
	{
		[Fact]
		public void TheOfferOnTheMapOpensTheFullVersionPurchase()
		{
			var ui = Launch();
			Assert.NotNull(Find<PurchaseFullVersionPopup>());
			Click(Scenes.Names.BuyFullVersionButton);
			Await<PurchasePopup>(ui);
			Assert.Equal("Full version", Text(Scenes.Names.ProductTitle));
			Assert.Null(Find<PurchaseFullVersionPopup>());
		}

		/// <summary>From Fox's purchase popup the offer asks the parental gate; returns its digits in order.</summary>
		static int[] OpenGate(UIController ui)
		{
			Click(Scenes.Names.BuyFullVersionButton);
			Await<ParentControlPopup>(ui);
			var words = Text(Scenes.Names.QuestionLabel).Split(' ');
			// Each word must equal exactly one of the localized PARENTSCONTROL_NUMBER_0 to _5
			// strings. Single throws if a word matches none or several, so the question can only
			// use digits 0 to 5.
			return words.Select(w => Enumerable.Range(0, 6).Single(i => Localization.Get("PARENTSCONTROL_NUMBER_" + i) == w)).ToArray();
		}

		[Fact]
		public void TheOfferOverAPurchaseNeedsTheInternetAndAnInitedStoreBeforeTheGate()
		{
			var ui = LeaveHome();
			WalkToFox(ui);
			Host.SetReachability(NetworkReachability.NotReachable);
			Click(Scenes.Names.BuyFullVersionButton);
			Await<MessagePopup>(ui);
			Assert.Equal("No internet", Text(Scenes.Names.MessageTitle));
			Click(Scenes.Names.MessageCloseButton);
			Await<PurchasePopup>(ui);

			Host.SetReachability(NetworkReachability.ReachableViaLocalAreaNetwork);
			// A fresh manager replaces the inited one through Store, so once the network is back
			// the next refusal comes from the store not being inited, and the gate never opens.
			Store = new DRARITEC.IAP.HuaweiIAPManager();
			Click(Scenes.Names.BuyFullVersionButton);
			Await<MessagePopup>(ui);
			Assert.Equal("Error", Text(Scenes.Names.MessageTitle));
			Assert.Null(Find<ParentControlPopup>());
		}

		[Fact]
		public void TheRightDigitsBuyTheFullVersion()
		{
			var ui = LeaveHome();
			HMSPayActivity.AnswerPaid = true;
			WalkToFox(ui);
			// Digits are clicked in the order the question states them.
			foreach (var digit in OpenGate(ui))
				Click(Scenes.Names.NumberButton + digit);
			Await<EnterMiniGamePopup>(ui);
			Assert.True(Shop.IsPurchased("AllInApps"));
			Assert.True(Shop.IsEverythingUnlocked());
			Assert.True(Shop.IsPurchased("Fish"));
			Assert.Null(Find<PurchaseFullVersionPopup>());
		}

		[Theory]
		[InlineData("order")]
		[InlineData("close")]
		[InlineData("escape")]
		public void AWrongDigitOrBackCancels(string how)
		{
			var ui = LeaveHome();
			HMSPayActivity.AnswerPaid = true;
			WalkToFox(ui);
			int canceled = 0;
			Find<PurchaseFullVersionPopup>().OnCanceledPurchase += () => canceled++;
			var digits = OpenGate(ui);
			// Pressing the second digit first breaks the order; this relies on the question having
			// at least two words.
			if (how == "order")
				Click(Scenes.Names.NumberButton + digits[1]);
			else if (how == "close")
				Click(Scenes.Names.GateCloseButton);
			else
			{
				Host.KeyDown(KeyCode.Escape);
				Host.Step();
			}
			Await<MapPopup>(ui);
			Host.Run(1f);
			// Each way out raises OnCanceledPurchase exactly once and leaves both products
			// unbought.
			Assert.Equal(1, canceled);
			Assert.IsType<MapPopup>(ui.CurrentPopup);
			Assert.False(Shop.IsPurchased("AllInApps"));
			Assert.False(Shop.IsPurchased("Fox"));
		}
	}
}
