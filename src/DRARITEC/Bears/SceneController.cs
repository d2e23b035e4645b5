/*
 * Keeps one scene-switching object alive across scene loads. On Awake it reads the gameplay scene
 * names from a text resource and passes them to the state serializer, so the serializer has the
 * list before any ResetAllScenes call. Scene changes run as a coroutine that reports load progress
 * through ProgressNotifier.
 */
using System.Collections;
using System.Collections.Generic;
using DRARITEC.State;
using DRARITEC.UI;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DRARITEC.Bears {
	public class SceneController : SceneObject {
		private List<string> _gameplayScenes;
		private string _currentScene;

		[Dependency]
		public IStateSerializer StateSerializer { private get; set; }

		[Dependency]
		public Statistics.StatsCollector StatsCollector { private get; set; }

		public string CurrentScene {
			get { return _currentScene; }
		}

		private const string Path = "Config/Generated/GameplayScenes";

		public override void Awake() {
			base.Awake();
			DontDestroyOnLoad(this);

			// Splitting on both CR and LF with empty entries removed gives one name per line for
			// either line-ending style, e.g. "A\r\nB\n" becomes ["A", "B"].
			_gameplayScenes = new List<string>(Resources.Load<TextAsset>(Path).text.Split(new[] { '\r', '\n' }, System.StringSplitOptions.RemoveEmptyEntries));
			StateSerializer.Init(_gameplayScenes);
		}

		public void SwitchScene(string scene) {
			// _currentScene is set as soon as a load starts, so a second request for a scene that
			// is still loading is ignored.
			if (_currentScene != scene) {
				LoadLevel(scene);
			}
		}

		public void SaveGameState() {
			EndlessLandscape landscape = FindObjectOfType<EndlessLandscape>();
			if (landscape != null) {
				landscape.SaveGameState();
			}
		}

		private void LoadLevel(string levelToLoad) {
			StartCoroutine(LoadLevelCoroutine(levelToLoad));
		}

		public IEnumerator LoadLevelCoroutine(string levelToLoad, float loadingEmulationTime = 0f) {
			AsyncOperation async = Application.LoadLevelAsync(levelToLoad);
			_currentScene = levelToLoad;
			while (!async.isDone) {
				ProgressNotifier.OnProgressChanged(async.progress);
				yield return async;
			}
			
			float time = 0f;
			// This optional delay reports progress from 0 to 1 after the real load. Time grows by
			// fixedDeltaTime per frame, not by real frame time; with 0.02 and loadingEmulationTime
			// 1, it takes about 50 frames. With the default 0 the loop is skipped.
			while (time < loadingEmulationTime) {
				ProgressNotifier.OnProgressChanged(time / loadingEmulationTime);
				yield return new WaitForEndOfFrame();
				time += Time.fixedDeltaTime;
			}
			yield return new WaitForEndOfFrame();
		}

		public void ResetAllScenes() {
			StateSerializer.Reset();
		}
	}
}
