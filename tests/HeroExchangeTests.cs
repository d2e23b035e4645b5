/*
 * Checks buying the Clod hero at his home on the map. Walking there raises a purchase offer, Buy
 * answers it as paid with the network reachable, and entering hands control to Clod while Kesha is
 * left inactive beside the home. The declining cases show that closing either popup keeps Kesha in
 * control. A relaunch confirms that the switch and Clod's position are kept.
 */
using DRARITEC.Bears;
using DRARITEC.UI;
using Example;
using JavaStandIns;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class HeroExchangeTests : MapTest
	{
		/// <summary>Buys the offered hero (the billing stand-in answers paid) and waits for the entry popup.</summary>
		static void Buy(UIController ui)
		{
			// The purchase needs both a paid answer and a reachable network before the entry popup
			// appears.
			HMSPayActivity.AnswerPaid = true;
			Host.SetReachability(NetworkReachability.ReachableViaLocalAreaNetwork);
			Click(Scenes.Names.BuyButton);
			Assert.True(RunUntil(() => ui.CurrentPopup is EnterMiniGamePopup, 3f), "no entry popup, top: " + ui.CurrentPopup);
		}

		[Fact]
		public void BoughtClodTakesOverAtHisHome()
		{
			var ui = LeaveHome();
			var kesha = Hero;
			WalkTo(Scenes.ClodHome);
			Assert.True(RunUntil(() => ui.CurrentPopup is PurchasePopup, 2f), "no purchase offer, top: " + ui.CurrentPopup);
			Assert.Equal(HeroTypes.Kesha, Hero.HeroType);

			Buy(ui);
			// The entry popup shows Clod's sprite, which confirms the hero being offered.
			Assert.Equal("Enter_Clod", GameObject.Find("GameSprite").GetComponent<UISprite>().spriteName);
			Host.Run(0.5f);
			Click(Scenes.Names.EnterButton);

			Assert.True(RunUntil(() => Hero.HeroType == HeroTypes.Clod && Hero.IsControlled, 4f));
			Assert.Same(Hero.gameObject, EndlessLandscape.FollowObject.FollowObj);
			Assert.Same(kesha, Map.Heroes[0]);
			Assert.False(kesha.gameObject.activeInHierarchy);
			// Kesha is left inactive three units behind Clod's home in z. Every tile shows Kesha's
			// static figure and hides Clod's.
			Near(Scenes.ClodHome + new Vector3(0, 0, -3), kesha.transform.position);
			Assert.All(Map.Tiles, t =>
			{
				Assert.True(t.GetStaticHero(HeroTypes.Kesha).gameObject.activeInHierarchy);
				Assert.False(t.GetStaticHero(HeroTypes.Clod).gameObject.activeInHierarchy);
			});

			var at = Hero.transform.position;
			// A short walk proves Clod can be moved, and the relaunch must restore him at the spot
			// he reached.
			WalkTo(at + new Vector3(0, 0, -4));
			at = Hero.transform.position;
			Assert.True(at.z < -3);

			Relaunch();
			Assert.Equal(HeroTypes.Clod, Hero.HeroType);
			Near(at, Hero.transform.position);
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void DecliningTheOfferKeepsKesha(bool paid)
		{
			var ui = LeaveHome();
			WalkTo(Scenes.ClodHome);
			Assert.True(RunUntil(() => ui.CurrentPopup is PurchasePopup, 2f));
			if (paid)
				Buy(ui);
			Host.Run(0.5f);

			// A paying player closes the entry popup and a non-paying one the purchase popup. Both
			// end at the map popup with Kesha in control and Clod's static figures still shown.
			Click(paid ? Scenes.Names.EnterCloseButton : Scenes.Names.PurchaseCloseButton);
			Host.Run(3f);
			Assert.IsType<MapPopup>(ui.CurrentPopup);
			Assert.Equal(HeroTypes.Kesha, Hero.HeroType);
			Assert.True(Hero.IsControlled);
			Assert.All(Map.Tiles, t => Assert.True(t.GetStaticHero(HeroTypes.Clod).gameObject.activeInHierarchy));
		}
	}
}
