/*
 * Plays the clay minigame through simulated touches the way a player would. The MinigameTest base
 * walks the hero from home to a door, waits for the entry popup, presses Enter and returns the
 * minigame component once it exists. It then drags clay elements and the detail with interpolated
 * touches. Every clay test starts from EnterClay, so all of them share its screen coordinates and
 * rely on fixed waits that let moving parts settle before a drag begins. The tests check the
 * finished shape, the detail's slot, the box position, the sounds played and the completion count
 * kept in BearsConfig.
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
	/// Minigames are entered from the map as a player does (tap Kesha, walk to the door, Enter).
	/// Minigame screen = world + (640, 360); see Scenes.BuildPlastic/BuildWearing for the layout.
	/// </summary>
	public abstract class MinigameTest : GameTest
	{
		/// <summary>
		/// Presses at the start, then moves in 15 equal steps with one frame each, so the drag is
		/// seen as continuous. It releases and steps two frames so drop handling runs before the
		/// caller asserts. For example, from (290, 420) to (600, 420) the fifth move lands at x 290
		/// + 310·5/15 ≈ 393.
		/// </summary>
		protected static void Drag(float x1, float y1, float x2, float y2)
		{
			var from = new Vector2(x1, y1);
			Host.TouchDown(from);
			Host.Step();
			for (int i = 1; i <= 15; i++)
			{
				Host.TouchMove(Vector2.Lerp(from, new Vector2(x2, y2), i / 15f));
				Host.Step();
			}
			Host.TouchUp();
			Host.Step(2);
		}

		/// <summary>
		/// Turns a world position into the touch coordinates Drag expects by adding the fixed (640,
		/// 360) offset, so world (0, 0) maps to screen (640, 360).
		/// </summary>
		protected static Vector2 OnScreen(Component c) => (Vector2)c.transform.position + new Vector2(640, 360);

		/// <summary>
		/// Compares positions within a 0.1 tolerance rather than exactly, and the failure message
		/// carries the actual position.
		/// </summary>
		protected static void At(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 0.1f, "at " + actual);

		protected static string Scene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

		/// <summary>Walks from Kesha's home toward a door (clay: screen y 600, dressing: y 120) and enters.</summary>
		protected static T Enter<T>(float touchY, float seconds) where T : MinigameBase
		{
			// Holding the touch at screen x 640 for the given time walks the hero toward the door;
			// releasing lets the door zone react and raise the entry popup.
			var ui = LeaveHome();
			Host.TouchDown(new Vector2(640, touchY));
			Host.Run(seconds);
			Host.TouchUp();
			// Each wait is asserted so that a missing popup or minigame fails here and not in a
			// later drag.
			Assert.True(RunUntil(() => ui.CurrentPopup is EnterMiniGamePopup, 3f));
			// The half second lets the popup settle before its Enter button is clicked.
			Host.Run(0.5f);
			Click(Scenes.Names.EnterButton);
			// The minigame object only exists after entering, so it is polled for up to five
			// seconds and then looked up again to be returned.
			Assert.True(RunUntil(() => Find<T>() != null, 5f));
			return Find<T>();
		}

		protected static PlasticMinigame EnterClay()
		{
			// The clay door is reached by holding at screen y 600 for 1.2 seconds. The three extra
			// seconds mean later drags start after the minigame has run for that long.
			var game = Enter<PlasticMinigame>(600, 1.2f);
			Host.Run(3f);
			return game;
		}

		/// <summary>Drags the first n clay elements (at x 290, y 420/360/300) into the shape.</summary>
		protected static void Fill(int n)
		{
			// Element i is dropped at x 600 + 40i on y 420, so the three elements land at x 600,
			// 640 and 680.
			for (int i = 0; i < n; i++)
				Drag(290, 420 - 60 * i, 600 + 40 * i, 420);
			Host.Step();
		}

		protected static bool ShapeDone => GameObject.Find("EyeSlot").GetComponent<UISprite>().enabled;

		/// <summary>The whole clay game: shape filled, then the eye (box slid in to 990, 160) into its slot at 640, 460.</summary>
		protected static PlasticMinigame PlayClay()
		{
			var game = EnterClay();
			Fill(3);
			// The second's wait lets the box with details reach its resting place before the eye
			// is dragged out of it.
			Host.Run(1f);
			Drag(990, 160, 640, 460);
			return game;
		}
	}

	public class ClayTests : MinigameTest
	{
		[Fact]
		public void MassesOverTheShapeCompleteItThenTheDetailGoesInItsSlotAndTheGameIsDone()
		{
			var game = EnterClay();
			// The box is looked up before filling so its local position can be checked when it
			// comes in and again when it leaves.
			var box = GameObject.Find("BoxWithDetails").transform;
			Fill(3);
			Assert.True(ShapeDone);
			// Exactly one completion sound shows that the shape finished once, even though three
			// drops landed on it.
			Assert.Equal(1, Played(Sound.PlastDone));
			Host.Run(1f);
			// After a second the box rests at local (350, -200), which matches the drag start
			// (990, 160) once the (640, 360) offset is added.
			At(new Vector3(350, -200, 0), box.localPosition);

			Drag(990, 160, 640, 460);
			// The dropped detail is reparented under EyeSlot, and that parent is how placement is
			// checked.
			Assert.Equal("EyeSlot", Find<PlacableObject>().transform.parent.name);
			Assert.True(RunUntil(() => game.IsDone, 1f));
			// When the game ends the box moves down to local y -600, the selection button is gone,
			// a result window sits under the game and the clay completion count is 1.
			At(new Vector3(350, -600, 0), box.localPosition);
			Assert.Null(GameObject.Find(Scenes.Names.SelectShapeButton));
			Assert.NotNull(game.GetComponentInChildren<ResultWnd>());
			Assert.Equal(1, BearsConfig.GetCompleteMinigame(MiniGame.Plastic));
		}

		[Fact]
		public void TheShapeIsDoneOnlyWhenEveryElementLiesOverItAndShowsTheTopFormsShadow()
		{
			var t = EnterClay().transform;
			UITexture Tex(string name) => t.Find(name).GetComponent<UITexture>();
			// Both shadows get distinct new textures so the last check can tell which one the
			// complete form's shadow took.
			Tex("ShadowA").mainTexture = new Texture();
			Tex("ShadowB").mainTexture = new Texture();
			Fill(2);
			Host.Run(1f);
			Assert.False(ShapeDone);
			// Two elements are not enough to finish the shape; the third is dropped at (690, 380),
			// a point other than the one Fill would use, and that completes it.
			Drag(290, 300, 690, 380);
			Assert.True(ShapeDone);
			// The two forms take depths -1 and 0 in either order, each shadow sits two above its
			// form, and the complete form takes the shadow of the form at depth 0.
			Assert.Equal(new[] { -1, 0 }, new[] { Tex("FormA").depth, Tex("FormB").depth }.OrderBy(d => d));
			Assert.Equal(Tex("FormA").depth + 2, Tex("ShadowA").depth);
			Assert.Same(Tex(Tex("FormA").depth == 0 ? "ShadowA" : "ShadowB").mainTexture, Tex("CompleteForm/CompleteFormShadow").mainTexture);
		}

		[Fact]
		public void TheClayIsHeldWhileTheShapeWindowIsOpen()
		{
			EnterClay();
			var element = GameObject.Find("Element0").transform;
			// With the shape window open, the drag leaves Element0 at world (-350, 60), which is
			// its start (290, 420) less the (640, 360) offset.
			Click(Scenes.Names.SelectShapeButton);
			Drag(290, 420, 600, 420);
			At(new Vector3(-350, 60, 0), element.position);
			Click(Scenes.Names.CloseShapesButton);
			Drag(290, 420, 600, 420);
			// Once the window is closed, the same drag moves it to (-40, 60), which is screen
			// (600, 420).
			At(new Vector3(-40, 60, 0), element.position);

			// Once the shape is done the window no longer lets go of it.
			Drag(290, 360, 640, 420);
			Drag(290, 300, 680, 420);
			Assert.True(ShapeDone);
			Click(Scenes.Names.SelectShapeButton);
			Click(Scenes.Names.CloseShapesButton);
			// After the window is reopened and closed, a drag from the placed element toward (300,
			// 200) leaves it at (-40, 60).
			Drag(600, 420, 300, 200);
			At(new Vector3(-40, 60, 0), element.position);
		}

		[Fact]
		public void ADetailDroppedAwayFromItsSlotGoesBackIntoTheBox()
		{
			var game = EnterClay();
			Fill(3);
			Host.Run(1f);
			var eye = Find<PlacableObject>();
			// The eye is dropped at (640, 200), away from its slot at (640, 460), so it misses.
			Drag(990, 160, 640, 200);
			Host.Run(1f);
			Assert.Equal("BoxWithDetails", eye.transform.parent.name);
			// The missed eye is back under BoxWithDetails at local zero, and the game is not done.
			At(Vector3.zero, eye.transform.localPosition);
			Assert.False(game.IsDone);
		}
	}
}
