/*
 * Plays the dressing minigame by touch. It enters through the lower door, waits for each clothing
 * item to slide in, drags it to its place and then drags the zipper slider, checking the sounds,
 * the zipper window and completion. The tests depend on the game's timed order: a tutorial first
 * moves the pants, the zipper window opens once the pants are placed, and the hat appears only
 * after that window closes. The last test builds a WearingSlider on its own to check its release
 * rule.
 */
using System.Linq;
using DRARITEC.Bears;
using DRARITEC.Bears.Config;
using DRARITEC.UI;
using Example;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Dressing: each panel slides in with its item at screen (240, 360); the pants fit at (640, 310), the hat at
	/// (640, 510); the zipper slider runs from x 490 to 790 at y 110.
	/// </summary>
	public class DressingTests : MinigameTest
	{
		/// <summary>
		/// Holding at screen y 120 for 1.2 seconds walks the hero to the dressing door before the
		/// popup and Enter steps.
		/// </summary>
		static WearingMinigame EnterDressing() => Enter<WearingMinigame>(120, 1.2f);

		static UISlider Zipper => Find<ZipperWnd>().GetComponentInChildren<UISlider>();

		/// <summary>
		/// Single requires exactly one placeable item with that id, so a missing or duplicated item
		/// fails the test.
		/// </summary>
		static PlacableObject Item(string id) => Object.FindObjectsOfType<PlacableObject>().Single(p => p.Id == id);

		[Fact]
		public void TheTutorialShowsTheWayThenBothClothesAndTheZipperDressTheBear()
		{
			var game = EnterDressing();
			Assert.True(RunUntil(() => Find<PlacableObject>() != null, 1f));
			var pants = Item("Pants");
			// The tutorial first carries the pants to within 30 units of world (0, -50) and only
			// then completes.
			Assert.True(RunUntil(() => Vector3.Distance(pants.transform.position, new Vector3(0, -50, 0)) < 30, 1.5f));
			Assert.False(WearTutorial.IsCompleted);
			Assert.True(RunUntil(() => WearTutorial.IsCompleted, 1f));
			Host.Run(0.5f);
			// Afterwards the pants are back at world (-400, 0), which is screen (240, 360), where
			// the drags start.
			At(new Vector3(-400, 0, 0), pants.transform.position);

			Drag(240, 360, 640, 310);
			Assert.Equal("PantsPlace", pants.transform.parent.name);
			Assert.Equal(1, Played(Sound.ClothesBarHid));
			// Placing the pants hides the clothes panel; the 1.2-second wait comes before the
			// slider is dragged across its full run.
			Host.Run(1.2f);
			Drag(490, 110, 790, 110);
			Assert.Equal(1, Played(Sound.ZipperFasten));
			Assert.True(pants.transform.Find("Complete").gameObject.activeInHierarchy);
			// The zipper window closes by itself within 2.5 seconds of the zipper being fastened.
			Assert.True(RunUntil(() => Find<ZipperWnd>() == null, 2.5f));

			Assert.True(RunUntil(() => Object.FindObjectsOfType<PlacableObject>().Any(p => p.Id == "Hat"), 1.5f));
			Host.Run(0.5f);
			Drag(240, 360, 640, 510);
			Assert.True(game.IsDone);
			Assert.Equal(1, Played(Sound.EndFasten));
			// Done is called directly and must add exactly one result window.
			game.Done();
			Assert.Single(game.GetComponentsInChildren<ResultWnd>());
			Assert.Equal(1, BearsConfig.GetCompleteMinigame(MiniGame.Wearing));
		}

		[Fact]
		public void TakingThePantsDuringTheTutorialEndsItAndTheyStillCountOnce()
		{
			EnterDressing();
			Assert.True(RunUntil(() => Find<PlacableObject>() != null, 1f));
			var pants = Item("Pants");
			Host.Run(0.5f);
			Assert.False(WearTutorial.IsCompleted);
			// The pants are picked up wherever the tutorial has carried them, found through
			// OnScreen, and taking them ends the tutorial early.
			var at = OnScreen(pants);
			Drag(at.x, at.y, 640, 310);
			Assert.True(WearTutorial.IsCompleted);
			Assert.Equal("PantsPlace", pants.transform.parent.name);
			// Only one zipper window opens, even though the tutorial was still running when the
			// pants were placed.
			Assert.Single(Object.FindObjectsOfType<ZipperWnd>());
		}

		[Fact]
		public void ClothesFitOnlyTheirPlaceAndTheZipperOnlyCountsWhenClosedToTheEnd()
		{
			var game = EnterDressing();
			Host.Run(2.5f);
			var pants = Item("Pants");
			// Pants dropped on the hat's place go back to their panel Slot at (-400, 0).
			Drag(240, 360, 640, 510);
			Assert.Equal("Slot", pants.transform.parent.name);
			At(new Vector3(-400, 0, 0), pants.transform.position);

			Drag(240, 360, 640, 310);
			var tutorial = GameObject.Find("ZipperTutorial");
			// A drag straight after placing the pants leaves the zipper tutorial and plays no
			// sound. After the wait, a half drag sets the value to 0.5 and removes the tutorial,
			// but the window stays open and the pants do not show as complete.
			Drag(490, 110, 640, 110);
			Assert.NotNull(tutorial);
			Assert.Equal(0, Played(Sound.ZipperFasten));
			Host.Run(1.2f);
			Drag(490, 110, 640, 110);
			Assert.Equal(0.5f, Zipper.value, 2);
			Assert.True(tutorial == null);
			Host.Run(2f);
			Assert.NotNull(Find<ZipperWnd>());
			Assert.False(pants.transform.Find("Complete").gameObject.activeInHierarchy);

			Drag(490, 110, 790, 110);
			// Closing to the end counts once. Dragging back afterwards leaves the value at 1 and
			// plays no second sound, and the game is not done because the hat is still missing.
			Drag(790, 110, 490, 110);
			Assert.Equal(1f, Zipper.value);
			Assert.Equal(1, Played(Sound.ZipperFasten));
			Assert.True(RunUntil(() => Find<ZipperWnd>() == null, 2.5f));
			Assert.False(game.IsDone);
		}

		[Fact]
		public void GoingBackFreezesTheClothesAndReturnsToTheMap()
		{
			EnterDressing();
			Host.Run(2.5f);
			Click(Scenes.Names.BackButton);
			Assert.False(Item("Pants").GetComponent<Collider>().enabled);
			Assert.True(RunUntil(() => Scene == Scenes.MapScene, 3f));
		}

		[Fact]
		public void WearingSliderCompletesOnlyWhenReleasedNearTheEnd()
		{
			// The slider is released at 0.7, 0.8 and 0.9. At 0.7 it is left where it is. At 0.8 it
			// reaches 1 between 0.2 and 0.4 seconds later and completes. At 0.9, after completion,
			// nothing changes, so Complete and the OnCompleteActions delegate each run once.
			int completes = 0, actions = 0;
			var go = Scenes.Go("WearingSlider");
			var slider = Scenes.Add<UISlider>(go);
			Scenes.Add<WearingSlider>(go, "OnCompleteActions", new EventDelegate(() => actions++)).Complete += () => completes++;
			slider.value = 0.7f;
			slider.onDragFinished();
			Host.Run(1f);
			Assert.Equal(0.7f, slider.value);
			slider.value = 0.8f;
			slider.onDragFinished();
			Host.Run(0.2f);
			Assert.Equal(0, completes);
			Host.Run(0.2f);
			Assert.Equal(1f, slider.value);
			slider.value = 0.9f;
			slider.onDragFinished();
			Host.Run(1f);
			Assert.Equal(0.9f, slider.value);
			Assert.Equal((1, 1), (completes, actions));
		}
	}
}
