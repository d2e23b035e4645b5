/*
 * Checks that the map's hero and place survive a relaunch and are saved on pause. MapTest moves
 * the hero by holding a touch 200 pixels away from it toward a target, and reads the saved state
 * back through PlayerPrefsStateSerializer. On a first visit only static heroes show until the
 * screen is tapped. Later launches restore the controlled hero unless the saved state names
 * another version.
 */
using System;
using System.Linq;
using DRARITEC.Bears;
using DRARITEC.State;
using DRARITEC.UI;
using Example;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Map tests play as a player: taps and held touches on the screen, the hero walking toward the touch.
	/// </summary>
	public abstract class MapTest : GameTest
	{
		protected static EndlessLandscape Map => EndlessLandscape.Instance;
		protected static PlayerControl Hero => Map.ActiveHero;
		/// <summary>
		/// Every read calls Load again, so the value reflects the latest save.
		/// </summary>
		protected static GameState Saved => Find<PlayerPrefsStateSerializer>().Load();

		protected static void Tap(Vector2 screen)
		{
			Host.TouchDown(screen);
			Host.Step();
			Host.TouchUp();
			// The two frames after release let the tap be handled before the caller asserts.
			Host.Step(2);
		}

		protected static Vector2 Screen(Vector3 world) => Camera.main.WorldToScreenPoint(world);

		/// <summary>Holds a touch beside the hero toward the target until the hero is near it, then lets it stop.</summary>
		protected static void WalkTo(Vector3 target, Action eachFrame = null)
		{
			// Runs for at most 300 frames and stops once the hero is within 0.8 units of the
			// target on the ground plane, ignoring y. Each frame the touch is placed 200 pixels
			// from the hero's screen point in the target's x/z direction; it is pressed on the
			// first frame and moved after that.
			for (int i = 0; i < 300; i++)
			{
				var d = target - Hero.transform.position;
				d.y = 0;
				if (d.magnitude < 0.8f)
					break;
				var at = Screen(Hero.transform.position) + new Vector2(d.x, d.z).normalized * 200;
				if (i == 0) Host.TouchDown(at); else Host.TouchMove(at);
				Host.Step();
				eachFrame?.Invoke();
			}
			Host.TouchUp();
			// The second after release lets the hero stop and lets zones react.
			Host.Run(1f);
		}

		protected static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f)
		{
			Assert.True(Vector3.Distance(expected, actual) < tolerance, "expected " + expected + ", was " + actual);
		}
	}

	public class MapStateTests : MapTest
	{
		[Fact]
		public void FirstVisitWaitsForKeshaThenHeroAndPlaceAreRestored()
		{
			Launch();
			Assert.Null(Hero);
			Assert.All(Map.Heroes, h => Assert.False(h.gameObject.activeInHierarchy));
			// Before the first tap no hero is active and the camera follows Kesha's static figure
			// on tile 0.
			Assert.Same(Map.Tiles[0].GetStaticHero(HeroTypes.Kesha).gameObject, EndlessLandscape.FollowObject.FollowObj);

			Tap(new Vector2(640, 360));
			Assert.True(RunUntil(() => Hero != null && Hero.IsControlled, 3f));
			Assert.Equal(HeroTypes.Kesha, Hero.HeroType);
			WalkTo(new Vector3(-5, 0, -5));
			var at = Hero.transform.position;

			Relaunch();
			Assert.True(Hero.IsControlled);
			Assert.Equal(HeroTypes.Kesha, Hero.HeroType);
			Near(at, Hero.transform.position);
			Assert.Same(Hero.gameObject, EndlessLandscape.FollowObject.FollowObj);
			Assert.All(Map.Tiles, t => Assert.False(t.GetStaticHero(HeroTypes.Kesha).gameObject.activeInHierarchy));
		}

		[Fact]
		public void RelaunchAtADoorStartsWithTheMapAlone()
		{
			var ui = LeaveHome();
			WalkTo(Scenes.PlasticDoor);
			Assert.True(RunUntil(() => ui.CurrentPopup is EnterMiniGamePopup, 1f));
			Click(Scenes.Names.EnterCloseButton);

			Relaunch();
			// After the relaunch only the map popup is open; PurchaseFullVersionPopup is left out
			// of the check.
			Assert.Equal(new[] { "MapPopup(Clone)" }, UnityEngine.Object.FindObjectsOfType<Popup>().Where(p => !(p is PurchaseFullVersionPopup)).Select(p => p.name));
		}

		[Fact]
		public void StateOfAnotherVersionIsDropped()
		{
			LeaveHome();
			WalkTo(new Vector3(-5, 0, -5));
			var serializer = Find<PlayerPrefsStateSerializer>();
			// The saved version is rewritten to 0.9.0 before a new process launches. The state is
			// dropped: there is no hero, and the camera is back on the static Kesha.
			Host.Quit();
			var state = serializer.Load();
			state.LastLaunchedVersion = "0.9.0";
			serializer.Save(state);

			NewProcess();
			Scenes.RegisterAll();
			Launch();
			Assert.Null(Hero);
			Assert.Same(Map.Tiles[0].GetStaticHero(HeroTypes.Kesha).gameObject, EndlessLandscape.FollowObject.FollowObj);
		}

		[Fact]
		public void PauseSavesHeroAndPlace()
		{
			LeaveHome();
			WalkTo(new Vector3(-5, 0, -5));
			// Walking alone writes no MapState entry.
			Assert.Equal("", PlayerPrefs.GetString("MapState"));

			// Pausing writes the state with IsDurty set, Kesha as the active hero, the current
			// version and the hero's position.
			Host.Pause();
			Assert.True(Saved.IsDurty);
			Assert.Equal(HeroTypes.Kesha, Saved.ActiveHero);
			Assert.Equal(GameMain.Version, Saved.LastLaunchedVersion);
			Near(Hero.transform.position, Saved.ActiveHeroPosition);
		}
	}
}
