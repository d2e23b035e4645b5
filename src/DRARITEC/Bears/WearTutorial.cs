/*
 * Runs the wearing tutorial on the pants items. When the tutorial ends, by return or by cancel, it
 * lets the wearing minigame subscribe to its placement events.
 */
using System.Collections;
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace DRARITEC.Bears {
    /// <summary>
    /// Wearing minigame tutorial implementation.
    /// </summary>
    public class WearTutorial : PlacableObjTuturialBase {
        [SerializeField] 
        private GameObject PantsContainer;

        /// <summary>
        /// Set by Show so that the static Cancel can reach the shown tutorial.
        /// </summary>
        private static WearTutorial _instance;

        private WearingMinigame _wear;

        /// <summary>
        /// Gets a value indicating that tutorial is complete.
        /// </summary>
        /// <value><c>true</c> if is tutorial complete; otherwise, <c>false</c>.</value>
        public static bool IsCompleted { get; private set; }

        public void Start() {
        }

        public void Show() {
            _instance = this;
            IsCompleted = false;
            _wear = GetComponent<WearingMinigame>();
            StartCoroutine(InitOnTheNextFrame());
        }

        private IEnumerator InitOnTheNextFrame() {
            // Waits to the end of the frame before gathering the pants items, then starts the base
            // tutorial.
            yield return new WaitForEndOfFrame();
            PlacableObjects = PantsContainer.GetComponentsInChildren<PlacableObject>();
            Init();
        }

        public static void Cancel() {
            if (_instance == null) {
                return;
            }
            if (IsCompleted) {
                return;
            }
            _instance.OnItemReturned(_instance.TutorialPlacableObject);
        }

        protected override void OnItemReturned(PlacableObject placableObject){
            // A null item still completes the tutorial and subscribes the minigame, through the
            // instance stored by Show.
            if (placableObject != null) {
                base.OnItemReturned(placableObject);
                placableObject.ReturnToInitialParent();
            }
            _instance._wear.SubscribeToPlacedEvents();
            IsCompleted = true;
        }
    }
}
