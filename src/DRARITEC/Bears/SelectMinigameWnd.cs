/*
 * Fills a scroll grid with one item per minigame entry from the parent LevelLoader and shows each
 * item as opened or locked by its purchase state. Selecting an item starts that minigame or shows
 * a purchase popup. Open and Close play the panel, fader and level tweens in opposite directions
 * and raise Opening and Closing before the tweens run. A successful purchase hides the fader and
 * unlocks the bought items one per frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DRARITEC.Bears.InApp;
using DRARITEC.Unity.Extensions;
using DRARITEC.State;
using DRARITEC.UI;
using DRARITEC.Audio;
using DRARITEC.Statistics;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace DRARITEC.Bears {
    /// <summary>
    /// Represents window to select plastic minigame type.
    /// Initializes items and open next scene after item selection.
    /// </summary>
    public class SelectMinigameWnd : SceneObject {
        /// <summary>
        /// Found in Start on a parent object; LoadItems and Select both depend on it.
        /// </summary>
        private LevelLoader _levelLoader;

        [SerializeField]
        protected string ConfigFileName;

        [SerializeField]
        private UIGrid _uiGrid;
        [SerializeField]
        private UIDragScrollView _scrollViewItem;
        [SerializeField] 
        private UITweener _uiTweenPanelPosition;
        [SerializeField]
        private UITweener _uiTweenFaderAlpha;
        [SerializeField]
        private UITweener _uiTweenSelectLevel;

        public event Action Selected;

        public event Action<SelectMinigameWnd> Opening;
        public event Action<SelectMinigameWnd> Closing;

        /// <summary>
        /// Set for 0.2 seconds after a selection by Clicked; while it is set, Select ignores
        /// further taps.
        /// </summary>
        private bool _isSelected;

        /// <summary>
        /// Gets or sets the in app manager.
        /// </summary>
        /// <value>The in app manager.</value>
        [Dependency]
        public InAppPurchaseManager InAppManager { private get; set; }

        /// <summary>
        /// Gets or sets the ui controller.
        /// </summary>
        /// <value>The ui controller.</value>
        [Dependency]
        public UIController UiController { private get; set; }

        /// <summary>
        /// Loads the shape items.
        /// </summary>
        protected void LoadItems() {
            // Loads the minigame list lazily, only when the loader has not loaded it yet.
            if(_levelLoader.MinigameItems == null) {
                _levelLoader.LoadMinigames();
            }

            foreach(var item in _levelLoader.MinigameItems) {
                // Each entry clones the template item. The clone's name is the item name, which
                // also serves as the purchase ID checked below and as the key UnlockPlactic
                // matches against.
                var scrollViewItem = Instantiate(_scrollViewItem);
                var button = scrollViewItem.GetComponent<ButtonStatEvent>();
                if(button != null) {
                    button.ButtonName = item.Name;
                }
                scrollViewItem.gameObject.SetActive(true);
                scrollViewItem.transform.SetParent(_uiGrid.transform);
                scrollViewItem.transform.localScale = Vector3.one;
                scrollViewItem.name = item.Name;

                var opened = scrollViewItem.gameObject.FindChild("Opened");
                var locked = scrollViewItem.gameObject.FindChild("Locked");

                var spriteOp = opened.FindChild("Sprite").GetComponent<UISprite>();
                var shadowOp = opened.FindChild("Shadow").GetComponent<UISprite>();
                var spriteLock = locked.FindChild("Sprite").GetComponent<UISprite>();
                var shadowLock = locked.FindChild("Shadow").GetComponent<UISprite>();

                spriteOp.spriteName = item.SpriteName;
                shadowOp.spriteName = item.ShadowSpriteName;

                spriteLock.spriteName = item.SpriteName;
                shadowLock.spriteName = item.ShadowSpriteName;

                // Exactly one of the Opened and Locked children is active, chosen by whether the
                // item's name is purchased.
                var isOpened = InAppManager.IsPurchased(scrollViewItem.name);
                opened.gameObject.SetActive(isOpened);
                locked.gameObject.SetActive(!isOpened);
            }
        }

        /// <summary>
        /// Start this instance.
        /// </summary>
        public void Start() {
            _levelLoader = GetComponentInParent<LevelLoader>();
            LoadItems();
            // The grid is repositioned only after all items are added, so the scroll view bounds
            // include them.
            _uiGrid.Reposition();
            _uiGrid.GetComponentInParent<UIScrollView>().RestrictWithinBounds(false);
            InAppManager.OnPurchaseSuccess += OnPurchaseSuccess;
        }

        /// <summary>
        /// Selects the item by name.
        /// </summary>
        /// <param name="s">The item name.</param>
        public void Select(string s) {
            if(_isSelected) {
                return;
            }
            // Selected fires on every accepted tap, before the purchase check, whether or not the
            // item is owned.
            OnSelected();

            if(InAppManager.IsPurchased(s)) {
                Close();
                _levelLoader.ShowMinigame(s);
            } else {
                UiController.ShowPurchasePopup(s);
            }
            Sound.ShapTap.Play();
            // The debounce starts after the tap's work, so a second press within 0.2 seconds
            // cannot open the minigame or the popup twice.
            StartCoroutine(Clicked());
        }

        /// <summary>
        /// Workaround metod because of UIButton and ProcessTouch Method.
        /// </summary>
        /// <returns>The clicked.</returns>
        private IEnumerator Clicked()
        {
            _isSelected = true;
            yield return new WaitForSeconds(0.2f);
            _isSelected = false;
        }

        private void OnPurchaseSuccess(string[] obj) {
            StartCoroutine(UiController.HideFader());

            if(obj != null) {
                StartCoroutine(UnlockPlactic(obj));
            }
        }

        private IEnumerator UnlockPlactic(string[] obj) {
            // Checked once per call; when everything is unlocked, every grid item is opened
            // regardless of the purchased names.
            bool allUnlock = InAppManager.IsEverythingUnlocked();

            foreach (Transform child in _uiGrid.transform) {
                if (obj.Contains(child.name) || allUnlock) {
                    GameObject opened = child.gameObject.FindChild("Opened");
                    opened.SetActive(true);
                    GameObject locked = child.gameObject.FindChild("Locked");
                    locked.SetActive(false);
                    // Waits a frame after each unlocked item, so several unlocks spread over
                    // consecutive frames.
                    yield return new WaitForEndOfFrame();
                }
            }
        } 

        public void Open() {
            // Listeners hear Opening before any tween starts; PlasticMinigame turns off its clay
            // colliders on this event.
            OnOpening();
            _uiTweenPanelPosition.PlayForward();
            _uiTweenFaderAlpha.PlayForward();
            UiController.HideBackButton();
            _uiTweenSelectLevel.PlayReverse();
            Sound.PopupShow.Play();
        }

        public void Close() {
            // Close mirrors Open: the same three tweens run in reverse and the back button comes
            // back.
            OnClosing();
            _uiTweenPanelPosition.PlayReverse();
            _uiTweenFaderAlpha.PlayReverse();
            UiController.ShowBackButton();
            _uiTweenSelectLevel.PlayForward();
            Sound.PopupHide.Play();
        }

        private void OnSelected() {
            if(Selected != null) {
                Selected();
            }
        }

        private void OnOpening() {
            if(Opening != null) {
                Opening(this);
            }
        }

        private void OnClosing() {
            if(Closing != null) {
                Closing(this);
            }
        }

        public void OnDestroy() {
            // Unsubscribing stops purchase callbacks from reaching this window after it is
            // destroyed.
            InAppManager.OnPurchaseSuccess -= OnPurchaseSuccess;
        }
    }
}
