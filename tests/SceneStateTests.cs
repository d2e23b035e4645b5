/*
 * Checks saved scene state in PlayerPrefs. ResetAllScenes clears every gameplay key but keeps
 * State_Main. ProgressListener stops feeding a bar once it is destroyed. LoadScene accepts only
 * the current format. The clay minigame's shape list follows the recently played order kept under
 * Recent.
 */
using System.Collections.Generic;
using System.Linq;
using DRARITEC.Bears;
using DRARITEC.Config;
using DRARITEC.State;
using DRARITEC.UI;
using Example;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class SceneStateTests : MinigameTest
	{
		const string Recent = "recentlyPlayedConstructors";

		[Fact]
		public void ResettingClearsTheSavedStateOfEveryGameplaySceneOnly()
		{
			Launch();
			var keys = new[] { "State_Map", "State_Plastic", "State_Wearing", "State_Panel", "MapState", Recent, "State_Main" };
			foreach (var key in keys)
				PlayerPrefs.SetString(key, "{}");
			Find<SceneController>().ResetAllScenes();
			// Checking after NewProcess shows the deletions were persisted, not only made in
			// memory.
			NewProcess();
			Assert.Equal(new[] { false, false, false, false, false, false, true }, keys.Select(PlayerPrefs.HasKey));
		}

		[Fact]
		public void ALoadingBarGoneWithItsSceneIsNoLongerFed()
		{
			Launch();
			var bar = Scenes.Add<UIProgressBar>(Scenes.Go("LoadingBar"));
			Scenes.Add<ProgressListener>(bar.gameObject);
			ProgressNotifier.OnProgressChanged(0.5f);
			Assert.Equal(0.5f, bar.value);
			Object.Destroy(bar.gameObject);
			// Destroy takes effect at the end of the frame, so one Step is needed before the
			// listener is gone.
			Host.Step();
			ProgressNotifier.OnProgressChanged(0.9f);
			Assert.Equal(0.5f, bar.value);
		}

		[Theory]
		[InlineData(null, true, false)]
		[InlineData(26, true, true)]
		[InlineData(25, false, false)]
		[InlineData(-1, false, false)]
		public void ASavedSceneStateLoadsOnlyInTheCurrentFormat(int? format, bool ok, bool loaded)
		{
			// Cases: no saved value loads successfully with nothing, format 26 loads, format 25 is
			// rejected, and unparsable text fails too. Map is never saved, so LoadScenes yields
			// only Plastic or nothing, and null when loading failed.
			if (format == -1)
				PlayerPrefs.SetString("State_Plastic", "{ broken");
			else if (format != null)
				PlayerPrefs.SetString("State_Plastic", JsonUtils.GetJsonString(new SceneState(format.Value)
				{
					ScrollPosition = new SerializedVector3(new Vector3(1, 2, 3)),
					ObjectStates = { new FullObjectState { UniqueId = new UniqueId { Name = "Eye", Guid = "1" } } }
				}, TypeNameHandling.Objects, new DictionaryFriendlyContractResolver()));

			Assert.Equal(ok, PlayerPrefsStateSerializerHelper.LoadScene("Plastic", out SceneState state));
			Assert.Equal(loaded, state != null);
			if (loaded)
			{
				Assert.Equal(2f, state.ScrollPosition.y);
				Assert.True(new UniqueId { Name = "Eye", Guid = "1" } == state.ObjectStates[0].UniqueId);
			}
			var all = PlayerPrefsStateSerializerHelper.LoadScenes(new List<string> { "Map", "Plastic" });
			Assert.Equal(ok ? (loaded ? new[] { "Plastic" } : new string[0]) : null, all?.Keys.ToArray());
		}

		[Fact]
		public void ShapesKeepTheRecentlyPlayedOrderAndTheFirstOwnedOneIsShown()
		{
			// Gone names no shape and is dropped. Reloading with the same value later keeps Fish
			// first, so the Bear-first order on entry comes from the shown shape moving to the
			// front.
			PlayerPrefs.SetString(Recent, "Gone;Fish");
			EnterClay();
			var loader = Find<LevelLoader>();
			Assert.NotNull(GameObject.Find("Bear(Clone)"));
			Assert.Equal(new[] { "Bear", "Fish" }, loader.MinigameItems.Select(i => i.Name));
			Assert.Equal("Bear;Fish", PlayerPrefs.GetString(Recent));
			PlayerPrefs.SetString(Recent, "Gone;Fish");
			loader.LoadMinigames();
			Assert.Equal(new[] { "Fish", "Bear" }, loader.MinigameItems.Select(i => i.Name));
		}
	}
}
