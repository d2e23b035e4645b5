/*
 * Saves game data in PlayerPrefs. The whole GameState is stored as JSON with type names under
 * "MapState". Recently played minigame names are kept as a semicolon list. Per-scene states sit
 * under "State_<scene>" keys, which the helper reads and rejects when their format differs. Init
 * must supply the scene list before Reset is called.
 */
using System;
using System.Collections.Generic;
using DRARITEC.Bears;
using DRARITEC.Config;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace DRARITEC.State {
	public class PlayerPrefsStateSerializer : SceneObject, IStateSerializer {
		public const string StateKey = "State";
		private const string PanelKey = "Panel";
		/// <summary>
		/// LoadScene rejects any scene state whose Format differs from this, so changing it
		/// discards existing scene saves.
		/// </summary>
		public const int SaveFormat = 26;

		private List<string> _allScenes;

		public override void Awake() {
			base.Awake();
		}

		public void Init(List<string> allScenes) {
			_allScenes = allScenes;
		}

		#region GameState

		public void Save(GameState state) {
			// TypeNameHandling.Objects writes type names, so polymorphic members come back as
			// their concrete types.
			string json = JsonUtils.GetJsonString(state, TypeNameHandling.Objects, new DictionaryFriendlyContractResolver());
			PlayerPrefs.SetString("MapState", json);
			PlayerPrefs.Save();
		}

		public GameState Load() {
			string json = PlayerPrefs.GetString("MapState");
			return JsonUtils.GetObjectFromJson<GameState>(json, TypeNameHandling.Objects);
		}

		/// <summary>
		/// Deletes every per-scene key from the Init list plus the panel, map and recent-minigame
		/// keys, then commits them in one Save.
		/// </summary>
		public void Reset() {
			foreach (string sceneName in _allScenes) {
				PlayerPrefs.DeleteKey(PlayerPrefsStateSerializerHelper.SceneKey(sceneName));
			}
			PlayerPrefs.DeleteKey(PlayerPrefsStateSerializerHelper.SceneKey(PanelKey));
			PlayerPrefs.DeleteKey("MapState");
			PlayerPrefs.DeleteKey("recentlyPlayedConstructors");
			PlayerPrefs.Save();
		}

		public void SaveMinigamesProgress(MinigameItem[] minigames) {
			var sb = new System.Text.StringBuilder();
			foreach (var minigame in minigames) {
				sb.Append(minigame.Name);
				sb.Append(";");
			}
			// Drops the trailing separator, e.g. "A;B;" becomes "A;B". An empty array saves an
			// empty string.
			if (sb.Length > 0) {
				sb.Remove(sb.Length - 1, 1);
			}

			string stringToSave = sb.ToString();
			PlayerPrefs.SetString("recentlyPlayedConstructors", stringToSave);
			PlayerPrefs.Save();
		}

		public string[] LoadMinigamesProgress() {
			var dataStored = PlayerPrefs.GetString("recentlyPlayedConstructors");
			// Returns null rather than an empty array when nothing is stored.
			if (string.IsNullOrEmpty(dataStored)) {
				return null;
			}
			return dataStored.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
		}
		#endregion
	}

	public static class PlayerPrefsStateSerializerHelper {
		/// <summary>
		/// Returns true with a null state when no data is stored. Returns false on a parse error, a
		/// null result or a format mismatch. Returns true with the state otherwise.
		/// </summary>
		public static bool LoadScene<T>(string sceneName, out T sceneStateOut) where T : SceneStateBase {
			sceneStateOut = null;
			string jsonString = PlayerPrefs.GetString(SceneKey(sceneName), string.Empty);
			if (string.IsNullOrEmpty(jsonString)) {
				return true;
			}

			T t;
			try {
				t = DRARITEC.Config.JsonUtils.GetObjectFromJson<T>(jsonString, TypeNameHandling.Objects, new DictionaryFriendlyContractResolver());
			} catch (Exception e) {
				Debug.LogWarning("Can't parse saved state. Doing nothing");
				Debug.LogException(e);
				return false;
			}

			if (t == null || t.Format != PlayerPrefsStateSerializer.SaveFormat) {
				return false;
			}

			sceneStateOut = t;
			return true;
		}

		/// <summary>
		/// One failed scene makes the whole result null. Scenes with no saved data are simply left
		/// out of the dictionary.
		/// </summary>
		public static Dictionary<string, SceneState> LoadScenes(List<string> _allScenes) {
			var sceneStates = new Dictionary<string, SceneState>();
			foreach (string scene in _allScenes) {
				SceneState sceneState;
				bool success = LoadScene(scene, out sceneState);
				if (!success) {
					return null;
				}
				if (sceneState != null) {
					sceneStates.Add(scene, sceneState);
				}
			}
			return sceneStates;
		}

		/// <summary>
		/// Builds the per-scene key, e.g. "Level1" gives "State_Level1".
		/// </summary>
		public static string SceneKey(string sceneName) {
			return PlayerPrefsStateSerializer.StateKey + "_" + sceneName;
		}
	}
}
