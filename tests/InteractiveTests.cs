/*
 * Plays the map's interactive objects by touch. The wardrobe reacts to a short tap, door zones
 * react when a hero they serve stops inside them, homes wake their sleeping hero, animation spots
 * hold the hero, and the tiles keep spot animations in step. Every test starts with LeaveHome and
 * uses MapTest's Tap, WalkTo and Screen helpers, so positions are Scenes world points turned into
 * screen points by the main camera.
 */
using System.Linq;
using DRARITEC.Bears;
using DRARITEC.UI;
using Example;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class InteractiveTests : MapTest
	{
		static readonly Vector3 WardrobeTop = Scenes.Wardrobe + Vector3.up;

		[Fact]
		public void TapOnTheWardrobeRunsItsAction()
		{
			var ui = LeaveHome();
			Tap(Screen(WardrobeTop));
			Assert.True(RunUntil(() => ui.CurrentPopup is EnterMiniGamePopup, 1f));
		}

		/// <summary>
		/// Each case blocks the popup in one way: a tap on another object, a touch held for a
		/// second, the wardrobe's _isActive set to false, or the map turned off by opening
		/// settings.
		/// </summary>
		[Theory]
		[InlineData("elsewhere")]
		[InlineData("held")]
		[InlineData("inactive")]
		[InlineData("map disabled")]
		public void WardrobeIgnores(string touch)
		{
			LeaveHome();
			if (touch == "inactive")
				Scenes.Set(GameObject.Find("Wardrobe").GetComponent<InteractiveObject>(), "_isActive", false);
			if (touch == "map disabled")
				Click(Scenes.Names.SettingsButton);

			if (touch == "held")
			{
				Host.TouchDown(Screen(WardrobeTop));
				Host.Run(1f);
				Host.TouchUp();
			}
			else
				Tap(Screen(touch == "elsewhere" ? Scenes.PlasticDoor + Vector3.up : WardrobeTop));
			Host.Run(1f);
			Assert.Null(Find<EnterMiniGamePopup>());
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void DoorZoneActsOnceAHeroItServesStopsInIt(bool forKesha)
		{
			var ui = LeaveHome();
			if (!forKesha)
				GameObject.Find("PlasticDoor").GetComponent<InteractiveZone>().AvailableFor.Remove(HeroTypes.Kesha);

			bool early = false;
			// The check runs on every walking frame, so a popup raised before the hero stops fails
			// the test.
			WalkTo(Scenes.PlasticDoor, () => early |= ui.CurrentPopup is EnterMiniGamePopup);
			Assert.False(early);
			// After the stop the popup appears only if the zone still serves Kesha.
			Assert.Equal(forKesha, RunUntil(() => ui.CurrentPopup is EnterMiniGamePopup, 1f));
		}

		[Fact]
		public void DoorPassedWithoutStoppingStaysShut()
		{
			var ui = LeaveHome();
			WalkTo(new Vector3(0, 0, 13));
			Host.Run(1f);
			Assert.IsType<MapPopup>(ui.CurrentPopup);
		}

		[Fact]
		public void EnteringAHomeWakesItsSleepingHero()
		{
			LeaveHome();
			var clod = Map.Tiles[0].GetStaticHero(HeroTypes.Clod).PlayerControl.Animator;
			var fox = Map.Tiles[0].GetStaticHero(HeroTypes.Fox).PlayerControl.Animator;
			Assert.False(clod.enabled);

			// Reaching Clod's home at (6, 0, 1.8) turns on Clod's animator only, and Fox's stays
			// off.
			WalkTo(new Vector3(6, 0, 1.8f));
			Assert.True(clod.enabled);
			Assert.False(fox.enabled);
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void AnimationSpotHoldsTheHeroThenLeavesItOutside(bool aerostat)
		{
			LeaveHome();
			// Single picks the one aerostat event, or the one other animation event, on the first
			// tile.
			var play = Map.Tiles[0].GetComponentsInChildren<AnimationEvent>().Single(e => e is AerostatEvent == aerostat);
			var outside = play.OutsidePoint;

			WalkTo(play.transform.position);
			Assert.True(AnimationEvent.IsAnimationEventStarted);
			Assert.Same(play, Hero.CurrentAnimationEvent);
			int touched = 0;
			Hero.Touched += () => touched++;
			var at = Hero.transform.position;
			// While the spot plays, a held touch does not move the hero, and only the non-aerostat
			// event still raises Touched.
			Host.TouchDown(new Vector2(900, 360));
			Host.Run(0.5f);
			Host.TouchUp();
			Near(at, Hero.transform.position);
			Assert.Equal(aerostat, touched == 0);

			// Pausing during the animation saves the outside point as the hero position. When the
			// animation ends the hero stands there with no current event.
			Host.Pause();
			Near(outside.position, Saved.ActiveHeroPosition);
			Assert.True(RunUntil(() => !AnimationEvent.IsAnimationEventStarted, 3f));
			Near(outside.position, Hero.transform.position);
			Assert.Null(Hero.CurrentAnimationEvent);
		}

		[Fact]
		public void SpotAnimationsStayInStepAcrossTiles()
		{
			LeaveHome();
			var tents = Map.Tiles.Select(t => t.GetComponentInChildren<SyncAnimationAcrossTiles>()).ToArray();
			// Reaching the spot changes the Random parameter, puts the first tile's tent in Idle
			// and the others in Constructed. A tap on the tent then sends all of them to
			// Destroyed.
			var random = tents[0].Animator.GetFloat("Random");

			WalkTo(Scenes.AnimationSpot);
			Assert.True(tents[0].Animator.GetCurrentAnimatorStateInfo(0).IsName("Idle"));
			Assert.All(tents.Skip(1), t => Assert.True(t.Animator.GetCurrentAnimatorStateInfo(0).IsName("Constructed")));
			Assert.NotEqual(random, tents[0].Animator.GetFloat("Random"));

			Tap(Screen(Scenes.Tent + Vector3.up));
			Assert.All(tents, t => Assert.True(t.Animator.GetCurrentAnimatorStateInfo(0).IsName("Destroyed")));
		}
	}
}
