/*
 * Bootstraps the game and stays alive across scene loads. Awake records whether this is the first
 * launch and builds the dependency container, binding interfaces to implementations and named
 * scene objects. It then resolves the input controller with input switched off. Start initializes
 * statistics and purchases, reads the version text and configures debug drawing. Update pumps
 * input every frame, and each scene load turns input back on and reports the scene start to
 * statistics.
 */
using DoozyUI;
using DRARITEC.Audio;
using DRARITEC.Bears;
using DRARITEC.Bears.InApp;
using DRARITEC.Zalravio.Banner;
using DRARITEC.IAP;
using DRARITEC.State;
using DRARITEC.Statistics;
using DRARITEC.UI;
using DRARITEC.Unity.DebugUtils;
using DRARITEC.UserInput;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace DRARITEC.Bears
{
	public class GameMain : MonoBehaviour
	{
		private const string FirstRunKey = "first_run";

		private SceneObjectBuilder _container;
		private IInputController _inputController;
		public static HeroTypes CurrentHero;
		public static string Version;
		private StatsCollector _statsCollector;
		public static bool IsSoftlauch;
		public static bool IsFree = true;

		public static bool FirstRun { get; private set; }

		public void Awake()
		{
			// This must be read before the key is written below, or the key would always exist and
			// FirstRun would always be false. Saving at once keeps the mark even if the app is
			// closed before a normal save.
			FirstRun = !PlayerPrefs.HasKey(FirstRunKey);

			PlayerPrefs.SetInt(FirstRunKey, 1);
			PlayerPrefs.Save();

            SetupContainer();

			// Input stays off until OnLevelWasLoaded enables it, so taps arriving while the first
			// scene loads are ignored.
			_inputController = _container.Resolve<IInputController>();
			_inputController.IsEnabled = false;
            _statsCollector = _container.Resolve<StatsCollector>();
        }

        public void Start()
		{
			// Start runs after every Awake in the scene, so the named scene objects registered by
			// SetupContainer exist by now.
			_container.Resolve<StatsCollector>().Init();
			_container.Resolve<InAppPurchaseManager>().Init();

            var versionFile = Resources.Load<TextAsset>("Version");
			if (versionFile != null)
			{
				Version = versionFile.text;
			}

            DebugDraw.Instance.SetRendererType(DebugDraw.RendererType.DEBUG);
			DebugDraw.Instance.DepthTest = true;
			DebugDraw.Instance.Duration = 3;

            DontDestroyOnLoad(gameObject);
        }

        public void Update()
		{
            _inputController.Update();
		}

		private void SetupContainer()
		{
            _container = new SceneObjectBuilder();
            _container.RegisterSingleton<IInputController, InputController>();
			
			_container.RegisterSingleton<DRARITEC.Audio.AudioSettings>();
			_container.RegisterSceneObject<Camera>("Main Camera");
			_container.RegisterSceneObject<UIController>("UIController");
            _container.RegisterSceneObject<SceneController>("SceneController");
            // The same "SceneController" object is bound as IStateSerializer, so it must implement
            // that interface too.
            _container.RegisterSceneObject<IStateSerializer>("SceneController");

            _container.RegisterSingleton<StatsCollector>();
			_container.RegisterType<IStatSender, FakeStatSender>("GoogleAnalytics");

            _container.RegisterSceneObject<FollowObject>("FollowObject");
            // The purchase manager is looked up on the object named "GameMain", the object this
            // component lives on.
            _container.RegisterSceneObject<InAppPurchaseManager>("GameMain");

			_container.RegisterSceneObject<BannerManager>("GVBanner");
			_container.RegisterType<IBannerSystem, FakeBannerSystem>();

            Debug.Log("Using native touches");
            _container.RegisterSingleton<ITouchProvider, UnityTouchProvider>();
        }

        /// <summary>
        /// The null checks cover a scene load that happens before Awake has resolved these fields.
        /// </summary>
        public void OnLevelWasLoaded(int i)
		{
			if(_inputController != null)
				_inputController.IsEnabled = true;

			if(_statsCollector != null)
				_statsCollector.SceneStart(SceneManager.GetActiveScene().name);
		}
    }
}
