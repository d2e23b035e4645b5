/*
 * Shows a hero standing at home on a tile and hands control over to it. Init parents a
 * PlayerControl here as an uncontrolled hero playing its at-home animation. CheckExchangeHero asks
 * CheckEnterToMiniGame for permission. On a yes, ExchangeWith walks the current active hero to the
 * exit point and pools it on arrival, then makes this hero active and starts its exit animation. A
 * mid-animation frame hands back the interactable object. Completion frees the hero, fills the
 * home slot from the pool, updates which static heroes every tile shows, and raises
 * ExitedFromHome.
 */
using System;
using System.Linq;
using DRARITEC.Audio;
using DRARITEC.Bears.InApp;
using DRARITEC.Config;
using DRARITEC.State;
using DRARITEC.Statistics;
using DRARITEC.UI;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace DRARITEC.Bears {
	public class StaticHero : SceneObject {
		[SerializeField] private bool _isExitedFromTrigger = true;

		[SerializeField] private PutActiveHeroInSlotAction[] _putInSlotActions;

		[SerializeField] private Transform _exitPosition;

		/// <summary>
		/// Each animator gets a bool parameter named after HeroType that mirrors whether this home
		/// hero is enabled.
		/// </summary>
		[SerializeField] private Animator[] _sparedAnimations;

		[SerializeField] private GameObject _interactableObjectSlot;
		
		[SerializeField] private Transform _cameraPositionAtStart;

		private Tile _tile;
		/// <summary>
		/// True from a confirmed exchange until the exit animation completes, so CheckExchangeHero
		/// ignores calls in between.
		/// </summary>
		private bool _isExitingFromHome;
		private PlayerControl _playerControl;

		public HeroTypes HeroType;

		/// <summary>
		/// The hero that was active before the exchange. Exit completion reads it to report the
		/// change and to re-enable that hero's home copies.
		/// </summary>
		private PlayerControl _exchangeWithHero;

		private CheckEnterToMiniGame _checkEnterToMiniGame;

		public event System.Action ExitedFromHome;

		[Dependency]
		public StatsCollector StatsCollector { get; set; }

		[Dependency]
		public UIController UiController { get; set; }

		[Dependency]
		public InAppPurchaseManager InAppManager { private get; set; }
		
		[Dependency]
		public IStateSerializer StateSerializer { get; set; }

		public Transform CameraPositionAtStart {
			// Falls back to this object's own transform when no start camera position is assigned.
			get { return _cameraPositionAtStart == null ? transform : _cameraPositionAtStart; }
		}
		
		public GameObject InteractableObjectSlot {
			get { return _interactableObjectSlot; }
		}
		public GameObject InteractableObject { get; private set; }

		public PlayerControl CorrespondingDynamicHero { get; private set; }
		
		public Animator Animator { get; private set; }

		public PlayerControl PlayerControl {
			get { return _playerControl; }
		}

		/// <summary>
		/// Resets the hero's local transform under this object and sets every child to layer 0
		/// before starting the home animation.
		/// </summary>
		public void Init(PlayerControl hero) {
			_playerControl = hero;

			hero.transform.SetParent(transform);
			hero.transform.localScale = Vector3.one;
			hero.transform.localPosition = Vector3.zero;
			hero.transform.localRotation = Quaternion.identity;

			hero.gameObject.SetActive(true);
			hero.GetComponent<PlayerControl>().IsControlled = false;

			foreach (var trans in hero.GetComponentsInChildren<Transform>()) {
				trans.gameObject.layer = 0;
			}

			_playerControl.PlayAtHomeAnimatoin(true);

			// SingleOrDefault allows at most one landscape hero per HeroType; it throws on
			// duplicates and gives null when there is none.
			CorrespondingDynamicHero = EndlessLandscape.Instance.Heroes.SingleOrDefault(h => h.HeroType == HeroType);
		}

		public override void Awake() {
			base.Awake();
			
			if (InteractableObjectSlot != null) {
				// The slot must have at least one child, since GetChild(0) throws otherwise.
				InteractableObject = InteractableObjectSlot.transform.GetChild(0).gameObject;
			}
			_tile = GetComponentInParent<Tile>();
			Animator = GetComponentInChildren<Animator>();
			// A CheckEnterToMiniGame component must be on the same object; its entry name is the
			// HeroType name.
			_checkEnterToMiniGame = GetComponent<CheckEnterToMiniGame>();
			_checkEnterToMiniGame.EntryName = HeroType.ToString();
		}

		public void OnEnabledChanged(bool isEnabled) {
			if (_playerControl != null) {
				_playerControl.PlayAtHomeAnimatoin(true);
			}

			foreach (Animator animator in _sparedAnimations) {
				animator.SetBool(HeroType.ToString(), isEnabled);
			}
		}

		public void OnDisable() {
			if (_playerControl != null) {
				_playerControl.PlayAtHomeAnimatoin(false);
			}
		}

		public void CheckExchangeHero() {
			if (UiController.IsMapDisabled) {
				return;
			}

			if (_isExitingFromHome) {
				return;
			}

			// OnEnter unsubscribes itself, so each subscription handles exactly one answer from
			// CheckEnter.
			_checkEnterToMiniGame.OnEnter += OnEnter;
			_checkEnterToMiniGame.CheckEnter(HeroType.ToString());
		}

		private void OnEnter(bool change) {
			_checkEnterToMiniGame.OnEnter -= OnEnter;
			if (change) {
				_isExitingFromHome = true;
				ExchangeWith();
			}
		}

		/// <summary>
		/// Order matters. The old active hero loses control and walks to the exit with its base
		/// animation disabled. This hero's exit animation is then hooked. Only after that is the
		/// active hero swapped and the change announced.
		/// </summary>
		public void ExchangeWith() {
			_exchangeWithHero = EndlessLandscape.Instance.ActiveHero;
			_exchangeWithHero.IsControlled = false;

			_exchangeWithHero.TargetReached += ExchangeWithHeroTargetReached;
			_exchangeWithHero.MoveTo(_exitPosition.position);
			_exchangeWithHero.BaseAnimationController.Disable();

			ExitFromHome();

			EndlessLandscape.Instance.ActiveHero = _playerControl;
			EndlessLandscape.Instance.OnActiveHeroChanged();
		}

		private void ExchangeWithHeroTargetReached(PlayerControl hero) {
			// The handler is removed on first arrival, so later moves of the same hero do not pool
			// it again.
			hero.TargetReached -= ExchangeWithHeroTargetReached;
			EndlessLandscape.Instance.PutHeroToPool(hero);
		}

		public void ExitFromHome() {
			// During the exit animation the camera follows the hero leaving home.
			EndlessLandscape.FollowObject.FollowObj = _playerControl.gameObject;

			_playerControl.PlayAtHomeAnimatoin(false);
			_playerControl.ExtitFromHomeAnimationComplete += PlayerControlExtitFromHomeAnimationComplete;
			_playerControl.ExtitFromHomeAnimationFrameReached += PlayerControlExtitFromHomeAnimationFrameReached;
		}

		private void PlayerControlExtitFromHomeAnimationFrameReached() {
			_playerControl.ExtitFromHomeAnimationFrameReached -= PlayerControlExtitFromHomeAnimationFrameReached;
			_playerControl.ReturnObject(_interactableObjectSlot);

			foreach (Animator animator in _sparedAnimations) {
				animator.SetBool(HeroType.ToString(), false);
			}
		}

		private void PlayerControlExtitFromHomeAnimationComplete() {
			_isExitingFromHome = false;

			_playerControl.ExtitFromHomeAnimationComplete -= PlayerControlExtitFromHomeAnimationComplete;

			// The hero is detached from the home slot so it moves freely in the world with its
			// character controller on.
			_playerControl.transform.SetParent(null);

			_playerControl.CharacterController.enabled = true;
			_playerControl.transform.rotation = Quaternion.Euler(18, 0, 0);

			_playerControl.IsCurrentlyAnimated = false;
			_playerControl.ResetRotation();

			var exitedHero = _playerControl;

			EndlessLandscape.FollowObject.FollowObj = exitedHero.gameObject;
			// The same hero type is taken from the pool to stand at home, while exitedHero keeps
			// the hero now in play.
			_playerControl = EndlessLandscape.Instance.GetHeroFromPool(_playerControl.HeroType);
			_playerControl.transform.SetParent(transform);
			_playerControl.transform.localPosition = Vector3.zero;

			if (exitedHero != null) {
				exitedHero.gameObject.SetActive(true);
				exitedHero.BaseAnimationController.Enable();

				// When reached through ExchangeWith, the change is reported and the sent-away
				// hero's home copies are enabled on every tile. When ExitFromHome is called
				// directly, every hero type is enabled instead.
				if (_exchangeWithHero != null) {
					var nearestTile = EndlessLandscape.Instance.GetNearestTile(_exchangeWithHero.transform.position);
					StatsCollector.CharacterChanged(_exchangeWithHero.HeroType.ToString(), HeroType.ToString());

					foreach (var tile in EndlessLandscape.Instance.Tiles) {
						tile.SetStaicHeroEnabled(_exchangeWithHero.HeroType, true);
					}
				} else {
					foreach (HeroTypes type in Enum.GetValues(typeof(HeroTypes))) {
						foreach (var tile in EndlessLandscape.Instance.Tiles) {
							tile.SetStaicHeroEnabled(type, true);
						}
					}
				}

				exitedHero.IsControlled = true;

				// This runs after the enabling loops, so the exited type ends up hidden at home on
				// every tile even when all types were just enabled.
				foreach (var tile in EndlessLandscape.Instance.Tiles) {
					tile.SetStaicHeroEnabled(exitedHero.HeroType, false);
				}

				SoundExtensions.Play(Sound.CharacterChange);
			}

			if (ExitedFromHome != null) {
				ExitedFromHome();
			}
		}
		
		/// <summary>
		/// Inspector-editable record pairing an animation stage with a delay and a slot transform.
		/// </summary>
		[Serializable]
		public class PutActiveHeroInSlotAction {
			public AnimationStages AnimationStage;
			public float Delay;
			public Transform Slot;
		}
	}
}
