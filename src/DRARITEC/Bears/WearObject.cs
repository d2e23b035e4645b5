/*
 * Marks a wearable item as complete. When the item has a sub-minigame prefab, it opens that window
 * under the UI root and tints it. After the window completes, it waits two seconds, destroys the
 * window and raises SubMinigameWindowHided.
 */
using System;
using System.Collections;
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace DRARITEC.Bears {
    /// <summary>
    /// Represents the attachable item of the wearing minigame.
    /// </summary>
    public class WearObject : MonoBehaviour {
        [SerializeField]
        private GameObject _complete;
        [SerializeField]
        private GameObject _start;

        private PlacableObject _placableObject;

        public event Action<WearObject> SubMinigameWindowHided;

        public bool HasMinigame {
            get { return _subMinigameWindowPrefab != null; }
        }

        [SerializeField]
        private WearSubMinigame _subMinigameWindowPrefab;

        /// <summary>
        /// Passed to the sub-minigame's SetColor, where group i takes entry i and groups past the
        /// end turn white.
        /// </summary>
        [SerializeField] 
        private Color[] _colors = new[] { Color.white };

        private WearSubMinigame _subminigameInstance;

        /// <summary>
        /// Sets the complete.
        /// </summary>
        public void SetComplete() {
            _complete.SetActive(true);
            if (_start != null) {
                _start.SetActive(false);
            }
        }

        /// <summary>
        /// Shows the subminigame window.
        /// </summary>
        public void ShowSubminigameWindow(){
            if (_subMinigameWindowPrefab == null) {
                return;
            }
            // The window is created as a child of the nearest parent UIRoot, so this object must
            // sit under one.
            _subminigameInstance = NGUITools.AddChild(GetComponentInParent<UIRoot>().gameObject, _subMinigameWindowPrefab.gameObject).GetComponent<WearSubMinigame>();
            _subminigameInstance.gameObject.SetActive(true);
            _subminigameInstance.SetColor(_colors);
            // Completion flows back here: the handler starts HideSubminigameWindow on this object.
            _subminigameInstance.Completed += (() => {
                StartCoroutine(HideSubminigameWindow());
            });
        }

        /// <summary>
        /// Hides the subminigame window.
        /// </summary>
        /// <returns>The subminigame window.</returns>
        public IEnumerator HideSubminigameWindow() {
            // The completed look shows at once, while the window stays for two seconds before it
            // is destroyed and listeners are told.
            SetComplete();
            yield return new WaitForSeconds(2);
            Destroy(_subminigameInstance.gameObject);
            FireSubMinigameWindowHided();
        }

        private void FireSubMinigameWindowHided() {
            if (SubMinigameWindowHided != null) {
                SubMinigameWindowHided(this);
            }
        }
    }
}
