using System;
using System.Collections;
using DRARITEC.Audio;
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace DRARITEC.Bears {
    /// <summary>
    /// Represents Wearing mini game.
    /// </summary>
    public class WearingMinigame : MinigameBase {
        /// <summary>
        /// The time in which the next panel is displayed with movement animation.
        /// </summary>
        [SerializeField]
        private float v_WaitAndShowPanel = 0.5f;

        private PlaceHolder[] _placeHolders;
        private int _occupiedSlots;
        private int _currentPanelIndex;
        private WearTutorial _wearTutorial;

        [SerializeField] 
        private WearingObjectsPanel[] _panels;

        public override void Awake() {
            base.Awake();
            _wearTutorial = GetComponent<WearTutorial>();
            _placeHolders = GetComponentsInChildren<PlaceHolder>();
        }

        public override void Start() {
            // The handler is added before base.Start().
            UiController.OnGoBack += UiControllerOnGoBack;
            MinigameName = "Wearing";
            base.Start();
            StartCoroutine(WaitAndShowFirstPanel());
        }

        private void OnDestroy() {
            UiController.OnGoBack -= UiControllerOnGoBack;
        }

        /// <summary>
        /// On going back, every placable object, active or not, loses its collider so no drag can
        /// start. The handler removes itself, so this runs once.
        /// </summary>
        private void UiControllerOnGoBack() {
            UiController.OnGoBack -= UiControllerOnGoBack;
            var objects = GetComponentsInChildren<PlacableObject>(true);

            foreach (var placableObject in objects) {
              placableObject.GetComponent<Collider>().enabled = false;
            }
        }

        /// <summary>
        /// Moves panel into the view point and subscribes to the needed events.
        /// </summary>
        /// <returns>Coroutine.</returns>
        private IEnumerator WaitAndShowFirstPanel() {
            // The tutorial is shown only after the first panel appears.
            yield return StartCoroutine(WaitAndShowPanel(0));
            _wearTutorial.Show();
        }

        /// <summary>
        /// Waits and shows panel.
        /// </summary>
        /// <returns>The and show panel.</returns>
        /// <param name="index">Index.</param>
        private IEnumerator WaitAndShowPanel(int index) {
            yield return new WaitForSeconds(v_WaitAndShowPanel);
            _panels[index].gameObject.SetActive(true);
        }

        /// <summary>
        /// Subscribes to events Called from WearTutorial
        /// </summary>
        public void SubscribeToPlacedEvents() {
            // Call this only once. Each call adds another handler to every placeholder, and each
            // extra handler counts the same placement again.
            foreach (var placeholder in _placeHolders) {
                placeholder.PlacableObjectAccepted += PlaceHolderOnPlacableObjectAccepted;
            }
            _panels[0].SubscribeToEvents();
            _panels[0].Hided += WearingMinigameHided;
        }

        /// <summary>
        /// Occurs when panel hided. Wait and show next one
        /// </summary>
        /// <param name="sender">Sender.</param>
        private void WearingMinigameHided(WearingObjectsPanel sender) {
            // Each hidden panel passes the Hided subscription on to the next. After the last
            // panel, nothing further is shown.
            _currentPanelIndex++;
            sender.Hided -= WearingMinigameHided;
            if (_currentPanelIndex < _panels.Length) {
                StartCoroutine(WaitAndShowPanel(_currentPanelIndex));
                _panels[_currentPanelIndex].Hided += WearingMinigameHided;
            }
        }

        /// <summary>
        /// Called when object is placed.
        /// </summary>
        /// <param name="placableObject">Placable object.</param>
        private void PlaceHolderOnPlacableObjectAccepted(PlacableObject placableObject) {
            var wearObj = placableObject.GetComponent<WearObject>();
            // An item with a sub-minigame counts toward completion only once its window has
            // hidden.
            if (wearObj != null && wearObj.HasMinigame) {
                wearObj.ShowSubminigameWindow();
                wearObj.SubMinigameWindowHided += CurrentWearObjectSubMinigameWindowHided;
            } else {
                CheckIsFinished();
            }
        }

        private void CurrentWearObjectSubMinigameWindowHided(WearObject wearObject) {
            wearObject.SubMinigameWindowHided -= CurrentWearObjectSubMinigameWindowHided;
            CheckIsFinished();
        }

        private void CheckIsFinished() {
            _occupiedSlots++;
            // Finished when placements reach the placeholder count.
            if (_occupiedSlots >= _placeHolders.Length) {
                Finished();
            }
        }

        private void Finished() {
            Sound.EndFasten.Play();
            Done();
        }
    }
}
