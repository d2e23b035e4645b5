using DRARITEC.Statistics;
using DRARITEC.UI;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace DRARITEC.Bears {
    /// <summary>
    /// Base of the minigames. Start shows the back button and reports the start; Done reports the
    /// completion, counts it and shows the result window under the minigame.
    /// </summary>
    public class MinigameBase : SceneObject {
        public MiniGame _miniGame;

        [SerializeField]
        private GameObject _resultWndPrefab;

        protected LevelLoader _levelLoader;

        [Dependency]
        public UIController UiController { get; set; }

        [Dependency]
        public StatsCollector StatsCollector { get; set; }

        public string MinigameName { get; protected set; }

        public bool IsDone { get; private set; }

        /// <summary>
        /// The level loader is looked up scene-wide: Awake runs before an instantiated minigame is
        /// parented.
        /// </summary>
        public override void Awake() {
            base.Awake();
            _levelLoader = FindObjectOfType<LevelLoader>();
        }

        public virtual void Start() {
            UiController.ShowBackButton();
            StatsCollector.MinigameStarted(MinigameName);
        }

        /// <summary>
        /// Runs once; later calls return early.
        /// </summary>
        public virtual void Done() {
            if (IsDone) {
                return;
            }
            IsDone = true;
            StatsCollector.MinigameSuccessfullyComplete(MinigameName);
            Config.BearsConfig.AddToCompleteMinigame(_miniGame);
            NGUITools.AddChild(gameObject, _resultWndPrefab);
        }
    }
}
