/*
 * Persistent UI hub that owns a stack of popups created under the UI root, fader-covered scene
 * changes, the floating full-version offer, message and rating popups, and the back button.
 * ShowPopup deactivates the previous top popup, then instantiates and pushes the new one.
 * HideCurrentPopup pops and hides the top popup and reactivates the one beneath. Both show the
 * offer over the map popup, or over a purchase popup for a product other than AllInApps; ShowPopup
 * otherwise hides it, and HideCurrentPopup hides it only when the stack empties. Scene changes run
 * fader in, async load, popup swap, playlist event, a one-second pause and fader out.
 */
using System.Collections;			using System.Collections.Generic;
using System.Linq;					using DarkTonic.MasterAudio;
using DRARITEC.Audio;					using DRARITEC.Bears.InApp;
using DRARITEC.Zalravio.Banner;			using UnityEngine;
using UnityDI;						using DRARITEC.Statistics;
using System;						using DRARITEC.UserInput;
using DRARITEC.Bears;					using UserRating;
using DRARITEC.ParentalControl;
using UnityDI.SceneObjectBinding;

namespace DRARITEC.UI
{
	public class UIController : SceneObject
	{
		/// <summary>
		/// OnMapLoad starts with an empty handler so it can be invoked without a null check, as
		/// GotosceneCoroutine does.
		/// </summary>
		public event Action				OnMapLoad = () => { };
		public event Action<string>		OnSceneSwitchStarted;
		public event Action				OnShowedPurchasePopup;
		public event Action<Playlist>   OnPlaylistSwitched;
		public event Action				OnGoBack;
		public bool						IsGoBackButtonPressed { get; private set; }

		public Fader[]	        FadersPrefabs;
		public bool				IsMapDisabled;

		[SerializeField] private	Popup _startPopup;
		[SerializeField] private	Popup _logoPopup;
		[SerializeField] private	Popup _mapPopup;
		[SerializeField] private	SettingsPanelPopup _settingsPopup;
		[SerializeField] private	Popup _parentControlPopup;
		[SerializeField] private	ManualPanelPopup _manualPopup;
		[SerializeField] private	GameObject _uiRoot;
		public UITweener			_backButton;

		private	UICamera					_uiCamera;

        /// <summary>
        /// The first instance wins, and any later copy destroys its own object in Awake; the kept
        /// one survives scene loads through DontDestroyOnLoad.
        /// </summary>
        private static UIController _instance;
		private bool _isGoBackButtonClicked;

		/// <summary>
		/// The offer lives outside the popup stack. It is created lazily and set to null when
		/// hidden, so each show after a hide instantiates a fresh one.
		/// </summary>
		private PurchaseFullVersionPopup _purchaseFullVersionPopup;

		/// <summary>
		/// Set by OnLevelWasLoaded. GoToMap and ShowSettingsWnd do nothing until a level has
		/// loaded, and GoToMap clears the flag so repeated calls during one transition are ignored.
		/// </summary>
		private bool        _isSceneLoaded;
		
        private List<Fader>	_faders = new List<Fader>();
		private Stack<Popup> _popupsStack = new Stack<Popup>();

		public Popup CurrentPopup
		{
            get; private set;
        }

        public bool GameIsLoaded { get; private set; }
        
        [SerializeField] private GameObject _fullVersionPopupPrefab;
        [SerializeField] private GameObject _userRatingPopUpPrefub;
        [SerializeField] private GameObject _objectPurchasePopupPrefab;
        [SerializeField] private GameObject _messagePopupPrefab;

        private RatingView _userRatingPopUp;
        
        #region Dependencies
        [Dependency]
        public IInputController InputController { get; set; }

        [Dependency]
        public InAppPurchaseManager InAppManager                { private get; set; }
        [Dependency]
        public StatsCollector StatsCollector                    { get; set; }
        [Dependency]
        public BannerManager BannerManager                      { get; set; }
        #endregion


        /// <summary>
        /// Startup sequence: the logo shows for one second and the start popup for three, then the
        /// Map scene loads behind fader 0. Both boot popups are popped and the map GUI is shown
        /// before the fade out, and GameIsLoaded is set only at the very end.
        /// </summary>
        private IEnumerator LoadGame()
		{ 
			ShowPopup(_logoPopup.gameObject);
			
			yield return new WaitForSeconds(1f);

			ShowPopup(_startPopup.gameObject);

			yield return new WaitForSeconds(3f);
			yield return Application.LoadLevelAsync("Map");

		    Shader.SetGlobalVector("distortionAmount",Vector3.zero);

		    // Fader id 0 skips the DisableMap call in ShowFader, unlike the id 2 used for scene
		    // switches.
		    yield return StartCoroutine(ShowFader(0));
		    
			// The two pops remove the start popup and then the logo popup, which empties the stack
			// before the map popup is pushed.
			HideCurrentPopup();
			HideCurrentPopup();
			ShowMapGui();

			yield return StartCoroutine(HideFader());

			GameIsLoaded = true;
		}

		public void GoToMap()
		{
			if(!_isSceneLoaded)
				return;
		    
			_isSceneLoaded = false;
		    HideBackButton();
            GotoScene("Map", Playlist.Default);
		}

        public void ShowMapGui()
        {
            ShowPopup(_mapPopup.gameObject);

            ActivedBackButton(false);
        }

        public void ShowManual()
      {
         ManualPanelPopup.Page = "Bears-1.html";
         ShowPopup(_manualPopup.gameObject);
      }
        
      public void ShowPrivacyPolicy()
      {
         ManualPanelPopup.Page = Localization.Get("SETTINGS_PRIVACY_POLICY_LINK");
         ShowPopup(_manualPopup.gameObject);
      }

		public void ShowSettingsWnd()
		{
			if(!_isSceneLoaded)
				return;

		    ShowPopup(_settingsPopup.gameObject);
		}

		public ParentControlPopup ShowParentalControlPopup()
		{
			return (ParentControlPopup)ShowPopup(_parentControlPopup.gameObject);
		}

		private void ParentControlPopupDone(ParentControlPopup sender, bool checkSuccess)
		{
			sender.Done -= ParentControlPopupDone;
			if (checkSuccess)
			{
			    HideCurrentPopup();
				ShowPopup(_settingsPopup.gameObject);
			}
			else
				HideCurrentPopup();
		}

	    public override void Awake()
	    {
		    base.Awake();

		    DontDestroyOnLoad(this);
		    _uiCamera = GetComponentInChildren<UICamera>();

		    if (_instance == null)
			{
				_instance = this;
			}
	        else
			{
				Destroy(gameObject);
			}
	    }

	    public void Start()
		{
			StartCoroutine(LoadGame());
			
			InAppManager.OnPurchaseSuccess += OnPurchaseSuccess;
		}

		/// <summary>
		/// After a purchase the offer is removed once everything is unlocked; otherwise it is shown
		/// again while the map popup is on top.
		/// </summary>
		void OnPurchaseSuccess(string[] obj)
		{
			if (InAppManager.IsEverythingUnlocked())
			{
				HidePurchaseFullVersionPopup();
			}
			else if (CurrentPopup is MapPopup)
			{
				ShowPurchaseFullVersionPopup();
			}
		}

		void OnDestroy()
		{
			InAppManager.OnPurchaseSuccess -= OnPurchaseSuccess;
		}

		void UiEventOccured(GameObject go, bool state)
		{
			var button = go.GetComponent<UIButton>();
			if (button != null && state)
			{
				DisableMap();
			}
		}

		/// <summary>
		/// Casts a 20-unit ray from the UI camera through the screen point, against the UI camera's
		/// layer only, and returns true if any hit collider has a UIButton. For example, layer 8
		/// gives the mask 1 &lt;&lt; 8 = 256.
		/// </summary>
		public bool IsClickButton(Vector3 touch)
		{
			var ray = _uiCamera.cachedCamera.ScreenPointToRay(touch);
			var hits = Physics.RaycastAll(ray, 20.0f, 1 << _uiCamera.gameObject.layer);

			return hits.Any(h => h.collider.GetComponent<UIButton>() != null);
		}

		public void DisableMap()
		{
			IsMapDisabled = true;
			MasterAudio.MuteBus("Map");
		}

		/// <summary>
		/// Map interaction and the "Map" audio bus come back only when the map popup is current, no
		/// fader is active and the banner is hidden; otherwise IsMapDisabled stays true.
		/// </summary>
		public void EnableMap()
		{
            if (CurrentPopup is MapPopup)
            {
                if (!_faders.Any(f => f.isActiveAndEnabled) && BannerManager.BannerVisible == false)
                {
                    IsMapDisabled = false;
                    MasterAudio.UnmuteBus("Map", true);
                }
            }
		}

		public void DisableUi()
		{
			_uiCamera.enabled = false;
		}

		public void EnableUi()
		{
			_uiCamera.enabled = true;
		}

		/// <summary>
		/// Pops the top popup into CurrentPopup and hides it, then peeks the new top and
		/// reactivates it. With the stack [map, settings], settings is popped and hidden, and map
		/// becomes current and active, which shows the offer again. When the stack empties,
		/// CurrentPopup keeps pointing at the popup just hidden and the offer is hidden.
		/// </summary>
		public void HideCurrentPopup()
		{
		    Debug.Log("HideCurrentPopup");
          
		    Debug.Log("Popup stack count before: " + _popupsStack.Count);
            Debug.Log("CurrentPopup before: " + CurrentPopup);
          
            if (_popupsStack.Count > 0)
                CurrentPopup = _popupsStack.Pop();

            if (CurrentPopup != null)
                CurrentPopup.Hide();

		    Debug.Log("Popup stack count after: " + _popupsStack.Count);
            if (_popupsStack.Count > 0)
            {
                CurrentPopup = _popupsStack.Peek();
                CurrentPopup.IsActived = true;
		        
                Debug.Log("CurrentPopup after: " + CurrentPopup);

                if (CurrentPopup is MapPopup
                    || (CurrentPopup is PurchasePopup && InAppManager.CurrentProduct != null
                        && InAppManager.CurrentProduct.Id != InAppManager.GetProductByPurchaseName("AllInApps").Id))
                {
                    ShowPurchaseFullVersionPopup();
                }
            }
            else
            {
                HidePurchaseFullVersionPopup();
            }
        }

        
        /// <summary>
        /// Each call instantiates the prefab as a new child of the UI root, so showing the same
        /// prefab twice stacks two instances; the returned Popup is the new top.
        /// </summary>
        public Popup ShowPopup(GameObject popupPrefab)
        {
            if(CurrentPopup != null)
                CurrentPopup.IsActived = false;

            CurrentPopup = NGUITools.AddChild(_uiRoot, popupPrefab).GetComponent<Popup>();
            CurrentPopup.Show();
            CurrentPopup.IsActived = true;

            Debug.Log("Push popup: " + CurrentPopup);
            _popupsStack.Push(CurrentPopup);

            if (CurrentPopup is MapPopup 
                || (CurrentPopup is PurchasePopup 
                     && InAppManager.CurrentProduct.Id != InAppManager.GetProductByPurchaseName("AllInApps").Id))
            {
                ShowPurchaseFullVersionPopup();
            }
            else
            {
                HidePurchaseFullVersionPopup();
            }

            return CurrentPopup;
        }

        /// <summary>
        /// Acts only when CurrentPopup is null, and only once per loaded scene, because
        /// OnLevelWasLoaded is what resets _isGoBackButtonClicked.
        /// </summary>
        public void GoBack()
        {
            if(_isGoBackButtonClicked || CurrentPopup != null)
                return;

            _isGoBackButtonClicked = true;
            if (OnGoBack != null)
                OnGoBack();
           GoToMap();
        }

        public void PressGoBack()
        {
            IsGoBackButtonPressed = true;
        }

        /// <summary>
        /// The release waits until the end of the frame, so code that checks IsGoBackButtonPressed
        /// later in the same frame still sees the button pressed.
        /// </summary>
        public void ReleaseGoBack()
        {
            StartCoroutine(WaitForEndOfFrameAndReleaseButton());
        }

        private IEnumerator WaitForEndOfFrameAndReleaseButton()
        {
            yield return new WaitForEndOfFrame();
            IsGoBackButtonPressed = false;
        }

        public void GotoScene(string sceneName, Playlist playlist)
		{
			StartCoroutine(GotosceneCoroutine(sceneName, playlist));
		}

        public void OnLevelWasLoaded(int levelId)
        {
            _isSceneLoaded = true;
            _isGoBackButtonClicked = false;
        }

        private IEnumerator GotosceneCoroutine(string sceneName, Playlist playlist)
		{
			// скрываем кнопку покупки - переход в игру
			// или показываем на экране карты
			if(sceneName != "Map")	
				HidePurchaseFullVersionPopup();

			if(OnSceneSwitchStarted != null)
				OnSceneSwitchStarted(sceneName);

            // Deactivates the top popup during the transition. After loading, a non-map scene pops
            // the top popup, while the map scene pushes a fresh map popup on top of whatever
            // remains.
            if(CurrentPopup != null)
                CurrentPopup.IsActived = false;

			// Scene switches use fader id 2, so ShowFader also calls DisableMap.
			yield return StartCoroutine(ShowFader(2));
			yield return Application.LoadLevelAsync(sceneName);
			Shader.SetGlobalVector("distortionAmount",Vector3.zero);

			if (sceneName != "Map")
			{
				HideCurrentPopup();
			}
			else
			{
				ShowMapGui();
			}

			PlaylistSwitched(playlist);

			yield return new WaitForSeconds(1f);
			
			yield return StartCoroutine(HideFader());
			
			if(sceneName == "Map")
				OnMapLoad();
		}

		private void PlaylistSwitched(Playlist playlist)
		{
			if(OnPlaylistSwitched != null)
				OnPlaylistSwitched(playlist);
		}

		/// <summary>
		/// Any id other than 0 first disables the map. Finds the single prefab with this id,
		/// instantiates it under the UI root on first use and reuses it afterwards, then fades it
		/// in and yields each frame until FadeComplete. Prefab ids must be unique, because
		/// SingleOrDefault throws on duplicates. A missing prefab logs an error and ends at once,
		/// with no fader shown.
		/// </summary>
		public IEnumerator ShowFader(int id)
		{
			if(id != 0)
				DisableMap();

			var prefab = FadersPrefabs.SingleOrDefault(p => p.Id == id);
			if (prefab == null)
			{
				Debug.LogError("Fader prefab is null");
				yield break;
			}
			
			if (!_faders.Exists(f => f.Id == id))
			{
				var faderInstance = Instantiate(prefab);
				_faders.Add(faderInstance);
				faderInstance.transform.SetParent(_uiRoot.transform);
				faderInstance.transform.localScale = Vector3.one;
			}
			var fader = _faders.SingleOrDefault(f => f.Id == prefab.Id);
		    	
			if (fader != null)
			{
				fader.gameObject.SetActive(true);
				fader.FadeIn();

				while (!fader.FadeComplete)
				{
					yield return new WaitForEndOfFrame();
				}
			}
		}

		public IEnumerator HideFader()
		{
			// Fades out the fader that is in the FadedIn state, deactivates it when the fade
			// completes, then tries EnableMap; with no faded-in fader it goes straight to
			// EnableMap. Two faders faded in at once make SingleOrDefault throw.
			var currentFader = _faders.SingleOrDefault(f => f.CurrentState == Fader.FaderStates.FadedIn);
			if (currentFader != null)
			{
				currentFader.FadeOut();

				while (!currentFader.FadeComplete)
				{
					yield return new WaitForEndOfFrame();
				}
				currentFader.gameObject.SetActive(false);
			}

			EnableMap();
		}

		public void ShowStartAnimationCurentPopup()
		{
			CurrentPopup.StartAnimation();
		}

		public void ShowFinishAnimationCurentPopup()
		{
			CurrentPopup.FinishAnimation();
		}

		/// <summary>
		/// Returns false with no UI when the item is already purchased, and false after an error
		/// message when the name maps to no product. Otherwise it stores the product as current,
		/// replaces any purchase popup on top with a new one, raises OnShowedPurchasePopup and
		/// returns true.
		/// </summary>
		public bool ShowPurchasePopup(string purchaseName)
		{
			Debug.Log("Show purchase popup for: " + purchaseName);
			if (InAppManager.IsPurchased(purchaseName))
			{
			    return false;
			}

		    // CurrentProduct must be set before ShowPopup, because PurchasePopup.Awake reads it
		    // while the popup is being instantiated.
		    InAppManager.CurrentProduct = InAppManager.GetProductByPurchaseName(purchaseName);
            
		    if (InAppManager.CurrentProduct == null)
		    {
		        Debug.Log("Current product not found");
		        ShowMessage(Localization.Get("ERROR"), Localization.Get("PURCHASE_FAILED"),
                    MessagePopup.MessagePopupButtonEnum.CloseButton);
		    }
		    else
		    {
	            if (CurrentPopup is PurchasePopup)
	            {
	                HideCurrentPopup();
				}

	            ShowPopup(_objectPurchasePopupPrefab);

				if (OnShowedPurchasePopup != null)
					OnShowedPurchasePopup();

	            return true;
		    }

			return false;
		}

		/// <summary>
		/// Does nothing once everything is unlocked; otherwise it reuses the existing offer or
		/// creates one, and calls Show in either case.
		/// </summary>
		public void ShowPurchaseFullVersionPopup()
		{
			if (!InAppManager.IsEverythingUnlocked())
			{
				if (_purchaseFullVersionPopup == null)
				{
					_purchaseFullVersionPopup = NGUITools.AddChild(_uiRoot, _fullVersionPopupPrefab).
						GetComponent<PurchaseFullVersionPopup>();
				}

				_purchaseFullVersionPopup.Show();
			}
		}

		public void HidePurchaseFullVersionPopup()
		{
			if (_purchaseFullVersionPopup != null)
			{
				_purchaseFullVersionPopup.Hide();
				_purchaseFullVersionPopup = null;
			}
		}

        public RatingView ShowUserRatingPopup()
        {
            if (_userRatingPopUpPrefub != null)
            {
                _userRatingPopUp = NGUITools.AddChild(_uiRoot, _userRatingPopUpPrefub)
                    .GetComponent<RatingView>();
                _userRatingPopUp.Show();
            }
		
            return _userRatingPopUp;
        }

        public void HideUserRatingPopup()
        {
            _userRatingPopUp.Hide();
        }

        /// <summary>
        /// UI input is enabled first so the message can be clicked. The message is pushed on the
        /// stack like any other popup and placed at a local z of -100.
        /// </summary>
        public MessagePopup ShowMessage(string title, string message,
            MessagePopup.MessagePopupButtonEnum button = MessagePopup.MessagePopupButtonEnum.OkButton)
        {
            EnableUi();
            var messagePopup = (MessagePopup)ShowPopup(_messagePopupPrefab);

            messagePopup.SetTitle(title);
            messagePopup.SetMessage(message);
            messagePopup.SetButton(button);
            messagePopup.transform.localPosition = new Vector3(0f, 0f, -100f);

            return messagePopup;
        }

        #region Контент
        /// <summary>
        /// Clearing pending finish callbacks first keeps a hide's deactivate handler from switching
        /// the button off after it plays forward.
        /// </summary>
        public void ShowBackButton()
        {
            _backButton.onFinished.Clear();
            _backButton.gameObject.SetActive(true);
            _backButton.PlayForward();
        }

        public void HideBackButton()
        {
            _backButton.SetOnFinished(() => _backButton.gameObject.SetActive(false));
            _backButton.PlayReverse();
        }

        public void ActivedBackButton(bool actived)
        {
            NGUITools.SetActive(_backButton.gameObject, actived);
        }
        #endregion
	}
}
