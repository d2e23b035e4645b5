/*
 * Drives the round trip through the clay door. The hero walks to the door and the entry popup
 * opens. Entering saves the hero position, disables the map and loads the minigame scene behind a
 * fader. The back button then restores the map with the hero where it stood. Closing the entry
 * popup instead must leave the map scene, popup and input as they were.
 */
using DRARITEC.UI;
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
	public class MinigameEntryTests : MapTest
	{
		static bool In(string scene) => SceneManager.GetActiveScene().name == scene;

		static UIController EnterFromDoor()
		{
			var ui = LeaveHome();
			WalkTo(Scenes.PlasticDoor);
			Assert.True(RunUntil(() => ui.CurrentPopup is EnterMiniGamePopup, 1f));
			// The extra half second lets the popup finish opening before its buttons are clicked.
			Host.Run(0.5f);
			return ui;
		}

		[Fact]
		public void DoorLeadsIntoTheMinigameAndTheBackButtonReturns()
		{
			var ui = EnterFromDoor();
			var at = Hero.transform.position;
			Click(Scenes.Names.EnterButton);
			Assert.True(ui.IsMapDisabled);
			// The saved position must match where the hero stood, because the return trip checks
			// the hero against that same spot.
			Near(at, Saved.ActiveHeroPosition);

			Assert.True(RunUntil(() => In(Scenes.PlasticScene), 2f));
			var fader = Find<Fader>();
			Assert.Equal(2, fader.Id);
			Assert.Equal(Fader.FaderStates.FadedIn, fader.CurrentState);
			// The map popup has to leave within half a second and the fader within three, and only
			// then is the back button expected in the scene.
			Assert.True(RunUntil(() => Find<MapPopup>() == null, 0.5f));
			Assert.True(RunUntil(() => Find<Fader>() == null, 3f));
			Assert.NotNull(GameObject.Find(Scenes.Names.BackButton));

			Click(Scenes.Names.BackButton);
			Assert.True(RunUntil(() => In(Scenes.MapScene) && ui.CurrentPopup is MapPopup && Hero != null, 3f));
			Near(at, Hero.transform.position);
			Assert.True(RunUntil(() => !ui.IsMapDisabled, 3f));
			Assert.Null(Find<EnterMiniGamePopup>());
		}

		[Fact]
		public void ClosingTheEntryPopupStaysOnTheMap()
		{
			var ui = EnterFromDoor();
			Click(Scenes.Names.EnterCloseButton);
			Host.Run(2f);
			Assert.True(In(Scenes.MapScene));
			Assert.IsType<MapPopup>(ui.CurrentPopup);
			Assert.False(ui.IsMapDisabled);
		}
	}
}
