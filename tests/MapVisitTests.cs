/*
 * Checks how coming back to the map drives the banner and the full-version offer. Each test
 * launches the game, swaps in a banner system that only counts requests, and sets network
 * reachability. It then repeats the pause-and-resume visit and reads two things each time: whether
 * a purchase popup came up and how many banners were asked for.
 */
using DRARITEC.UI;
using DRARITEC.Zalravio.Banner;
using Example;
using JavaStandIns;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class MapVisitTests : ShopTest
	{
		/// <summary>
		/// Counts banner requests instead of showing anything, so a test can read how many visits
		/// asked for one.
		/// </summary>
		class Banners : IBannerSystem
		{
			public int Shown;
			public bool BannerVisible => false;
			public void Init() { }
			public void ShowBannerIfPossible() => Shown++;
		}

		/// <summary>Leaving the game and coming back to the map counts as a visit.</summary>
		static bool Visit(UIController ui)
		{
			Host.Pause();
			Host.Resume();
			// The second of frames after the resume lets the visit handling open its popup before
			// the top popup is inspected.
			Host.Run(1f);
			if (!(ui.CurrentPopup is PurchasePopup))
				return false;
			Assert.Equal("Full version", Text(Scenes.Names.ProductTitle));
			Click(Scenes.Names.PurchaseCloseButton);
			Await<MapPopup>(ui);
			return true;
		}

		static Banners Launched(out UIController ui)
		{
			ui = Launch();
			var banners = new Banners();
			Find<BannerManager>().BannerSystem = banners;
			return banners;
		}

		[Fact]
		public void BannerOnVisitsOneFourSevenAndTheFullVersionOfferOnThreeAndSix()
		{
			var banners = Launched(out var ui);
			Host.SetReachability(NetworkReachability.ReachableViaCarrierDataNetwork);
			for (int visit = 1; visit <= 7; visit++)
			{
				int before = banners.Shown;
				// Worked trace for visits 1 to 7: the offer is expected on 3 and 6 (visit % 3 ==
				// 0), and a banner is expected on 1, 4 and 7 (visit % 3 == 1).
				Assert.Equal(visit % 3 == 0, Visit(ui));
				Assert.Equal(visit % 3 == 1 ? before + 1 : before, banners.Shown);
			}
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void NoOfferWhenOfflineOrEverythingIsUnlocked(bool unlocked)
		{
			var banners = Launched(out var ui);
			Host.SetReachability(unlocked ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable);
			if (unlocked)
			{
				HMSPayActivity.AnswerPaid = true;
				Shop.Purchase("AllInApps");
				Host.Run(3f);
				Assert.True(Shop.IsEverythingUnlocked());
			}
			for (int visit = 1; visit <= 4; visit++)
				Assert.False(Visit(ui));
			// With the offer suppressed, the banner rhythm still holds: visits 1 and 4 of four ask
			// for one, hence two.
			Assert.Equal(2, banners.Shown);
		}
	}
}
