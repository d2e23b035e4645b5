/*
 * Checks how a minigame ends. The result window turns its effects on between 0.9 and 1.1 seconds
 * after the game is done. The game scene is still active 4.8 seconds after that, then returns to
 * the map without the back button. ScorePopup writes its score and, for PhotoHunting only, swaps
 * the hero sprite.
 */
using DRARITEC.Bears;
using DRARITEC.UI;
using Example;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class ResultTests : MinigameTest
	{
		[Fact]
		public void TheResultWindowCelebratesThenTakesThePlayerBackToTheMap()
		{
			var game = PlayClay();
			Assert.True(RunUntil(() => game.IsDone, 1f));
			var effects = game.GetComponentInChildren<ResultWnd>().transform.Find("Effects").gameObject;
			Host.Run(0.9f);
			Assert.False(effects.activeInHierarchy);
			Host.Run(0.2f);
			Assert.True(effects.activeInHierarchy);
			Host.Run(3.7f);
			Assert.Equal(Scenes.PlasticScene, Scene);
			Assert.True(RunUntil(() => Scene == Scenes.MapScene, 2f));
			var ui = Find<UIController>();
			Assert.True(RunUntil(() => ui.CurrentPopup is MapPopup, 3f));
			Assert.Null(GameObject.Find(Scenes.Names.BackButton));
		}

		[Theory]
		[InlineData(MiniGame.PhotoHunting, "GUI_PhotoHunting_Kesha_Complete")]
		[InlineData(MiniGame.Plastic, "Prefab")]
		public void TheScorePopupShowsTheScoreAndForPhotosTheActiveHero(MiniGame kind, string sprite)
		{
			LeaveHome();
			var game = Scenes.Add<MinigameBase>(Scenes.Go("Game"), "_miniGame", kind);
			var go = Scenes.Go("ScorePopup", game.transform);
			// The popup object stays inactive until its label, sprite and Score are assigned, so
			// activating it starts the popup with everything in place.
			go.SetActive(false);
			var label = Scenes.Add<UILabel>(Scenes.Go("Score", go.transform));
			var hero = Scenes.Add<UISprite>(Scenes.Go("Hero", go.transform));
			hero.spriteName = "Prefab";
			Scenes.Add<ScorePopup>(go, "_scoreLabel", label, "_heroSprite", hero).Score = 7;
			go.SetActive(true);
			Host.Step();
			Assert.Equal("7", label.text);
			// Plastic leaves the sprite at Prefab, while PhotoHunting replaces it.
			Assert.Equal(sprite, hero.spriteName);
		}
	}
}
