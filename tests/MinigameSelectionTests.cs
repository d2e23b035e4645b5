/*
 * Tests the shape window of the clay minigame. OpenShapes walks to the door, enters and opens the
 * selection grid. Opened reads an item's lock state from its Opened child, and Playing reads the
 * first loaded minigame item, which is the one in play. Locked items lead to the purchase popup,
 * and only a paid answer opens them.
 */
using DRARITEC.Bears;
using DRARITEC.UI;
using Example;
using JavaStandIns;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class MinigameSelectionTests : ShopTest
	{
		/// <summary>Walks to the clay door, enters and opens the shape window.</summary>
		static LevelLoader OpenShapes(out UIController ui)
		{
			ui = LeaveHome();
			// A held touch at x 640 lies in the hero's column, so the walk is vertical and 1.5
			// seconds reaches the door.
			Walk(640, 600, 1.5f);
			Await<EnterMiniGamePopup>(ui);
			Click(Scenes.Names.EnterButton);
			Assert.True(RunUntil(() => Find<LevelLoader>() != null, 5f));
			Host.Run(2f);
			Click(Scenes.Names.SelectShapeButton);
			Host.Run(0.5f);
			return Find<LevelLoader>();
		}

		static bool Opened(string item) => GameObject.Find("Grid").transform.Find(item).Find("Opened").gameObject.activeInHierarchy;

		static string Playing(LevelLoader loader) => loader.MinigameItems[0].Name;

		[Fact]
		public void ItemsShowLockedOrOpenAndAnOpenOnePlays()
		{
			var loader = OpenShapes(out _);
			Assert.True(Opened("Bear"));
			Assert.False(Opened("Fish"));
			var shown = GameObject.Find("Bear(Clone)");
			Click("Bear");
			Host.Run(0.5f);
			// The Bear(Clone) present before the click is destroyed and a new one is built, so
			// clicking an open item reloads it.
			Assert.True(shown == null);
			Assert.NotNull(GameObject.Find("Bear(Clone)"));
			Assert.Equal("Bear", Playing(loader));
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void ALockedOneOffersThePurchaseWhichUnlocksIt(bool paid)
		{
			var loader = OpenShapes(out var ui);
			Click("Fish");
			Await<PurchasePopup>(ui);
			Assert.Equal("All minigames", Text(Scenes.Names.ProductTitle));
			// Set before Buy so the purchase that click starts receives this answer; the Bear item
			// must stay open either way.
			HMSPayActivity.AnswerPaid = paid;
			Click(Scenes.Names.BuyButton);
			Host.Run(2f);
			Assert.Equal(paid, Opened("Fish"));
			Assert.True(Opened("Bear"));
			if (paid)
			{
				Click("Fish");
				Host.Run(0.5f);
				Assert.Equal("Fish", Playing(loader));
			}
		}
	}
}
