/*
 * Runs the clay-shaping minigame. On start it shuffles the draw depths of the form textures and
 * their shadows, and listens to the selection window so the clay colliders are off while that
 * window is open. When Done is called, it freezes the clay, raises OnShapeComplete, copies the
 * shadow of the topmost form onto the complete form, and turns on the detail slots. Once every
 * slot has accepted a piece, the details box tweens back and the base class Done finishes the
 * minigame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRARITEC.Audio;
using DRARITEC.Generic.Monads;
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace DRARITEC.Bears {
    public class PlasticMinigame : MinigameBase {
        [SerializeField]
        private List<EventDelegate> OnShapeComplete;

        [SerializeField] 
        private UITexture[] _textures;

        [SerializeField]
        private UITexture[] _textureShadows;

        public int TexturesCount {
            get { return _textures.Length; }
        }

        [SerializeField] 
        private PlaceHolder[] _detailSlots;
        [SerializeField] 
        private GameObject _detailsPanel;
        [SerializeField] private GameObject _boxWithDetailsPanel;
        [SerializeField] private GameObject _completeForm;
        [SerializeField] private UITexture _completeFormShadow;

        private bool _isDone;
        private int _placedDetailsCnt;
        private Mass[] _masses;

        public override void Start() {
            MinigameName = "Plastic";
            base.Start();
            _masses = GetComponentsInChildren<Mass>();
            // Builds a depth pool of 0, -1, -2 and so on, with one value per texture; three
            // textures give the pool {0, -1, -2}.
            var indexesLeft = new List<int>(_textures.Length);
            int index = 0;
            foreach(var t in _textures)
            {
                indexesLeft.Add(index);
                index--;
            }

            // Each form draws a unique depth from the pool, and its shadow sits above all forms by
            // the shadow count: with three shadows, forms at 0, -1 and -2 get shadows at 3, 2 and
            // 1. _textureShadows must be at least as long as _textures.
            for(int i = 0; i < _textures.Length; i++){
                var form = _textures[i];
                var shadow = _textureShadows[i];

                int randomIndex = UnityEngine.Random.Range(0, indexesLeft.Count);
                form.depth = indexesLeft[randomIndex];
                shadow.depth = form.depth + _textureShadows.Length;
                indexesLeft.RemoveAt(randomIndex);
            }

            _levelLoader.SelectShapeWnd.Opening += SelectShapeWndOpening;
            _levelLoader.SelectShapeWnd.Closing += SelectShapeWndClosing;
        }

        /// <summary>
        /// Mass colliders are off while the selection window is open, so dragging in the window
        /// can't reshape the clay; a finished shape keeps them off.
        /// </summary>
        private void SelectShapeWndClosing(SelectMinigameWnd obj) {
            SetMassesEnabled(!_isDone);
        }

        private void SelectShapeWndOpening(SelectMinigameWnd obj) {
            SetMassesEnabled(false);
        }

        public void SetMassesEnabled(bool isEnabled) {
            _masses.ForEach(m => m._stuff.ForEach(element => element.GetComponent<Collider2D>().enabled = isEnabled));
        }

        public override void Done() {
            if (_isDone) {
                return;
            }
            _isDone = true;
            // Done can run before Start has filled _masses, so the masses are fetched here when
            // they are missing.
            if(_masses == null) {
                _masses = GetComponentsInChildren<Mass>();
            }
            SetMassesEnabled(false);
            EventDelegate.Execute(OnShapeComplete);
            // Only the form that drew depth 0 has a shadow whose depth equals the shadow count, so
            // this picks the shadow of the form drawn on top.
            _completeFormShadow.mainTexture = _textureShadows.Single(t => t.depth == _textureShadows.Length).mainTexture;
            _detailSlots.ForEach(slot => {
                Sound.PlastDone.Play();
                slot.gameObject.GetComponent<UISprite>().enabled = true;
                slot.PlacableObjectAccepted += (obj) => {
                    _placedDetailsCnt++;
                    if (_placedDetailsCnt >= _detailSlots.Length) {
                        HideDetailsPanel();
                    }
                };
            });
        }

        public void HideDetailsPanel(){
            var tweenPosition = _boxWithDetailsPanel.GetComponent<TweenPosition>();
            tweenPosition.SetOnFinished(() => {
                _levelLoader.HideSelectMinigameButton();
                UiController.HideBackButton();
                base.Done();
            });
            tweenPosition.PlayReverse();
        }

        void OnDestroy()
        {
            _levelLoader.SelectShapeWnd.Opening -= SelectShapeWndOpening;
            _levelLoader.SelectShapeWnd.Closing -= SelectShapeWndClosing;
        }
    }
}
