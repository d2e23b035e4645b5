/*
 * Base for a coloring sub-window. After a short delay it lets subclasses set up sliders; a second
 * later it starts treating slider changes as user input that removes the tutorial. Subclasses call
 * OnCompleted once, which spawns the completion effect, raises Completed and, a second later,
 * plays the scale and alpha tweens backward.
 */
using System;
using System.Collections;
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace DRARITEC.Bears {
    /// <summary>
    /// Represents base class for wearing element submenu.
    /// </summary>
    public class WearSubMinigame : MonoBehaviour {

        /// <summary>
        /// Occurs when subminigame is completed
        /// </summary>
        public event Action Completed;

        private bool _isInitialized;

        /// <summary>
        /// Lets subclasses skip their own reactions until the delayed setup in WaitAndInit has
        /// finished.
        /// </summary>
        protected bool IsInitialized {
            get {
                return _isInitialized;
            }
        }

        [SerializeField] 
        private GameObject _tutorialObject;
        private GameObject _completeEffectInstance;
        [SerializeField]
        private SpritesArray[] _coloringSprites;

        private TweenScale _tweeScale;
        private TweenAlpha _tweenAlpha;

        [SerializeField]
        private GameObject _completeEffectPrefab;

        [SerializeField]
        private ParticleSystem _intermediateEffect;

        [SerializeField]
        private float _sliderCompleteThreshold = 0.8f;

        /// <summary>
        /// Plays the effect.
        /// </summary>
        /// <param name="position">Position.</param>
        public void PlayEffect(Vector3 position) {
            // One particle system is reused: each call moves it to the given position and restarts
            // it.
            var effect = this._intermediateEffect;
            effect.transform.position = position;
            effect.gameObject.SetActive(true);
            effect.Play();
        }

        private bool _isCompleted;

        /// <summary>
        /// Cancels the tutorial.
        /// </summary>
        public void CancelTutorial() {
            if (_tutorialObject != null) {
                Destroy(_tutorialObject);
            }
        }

        /// <summary>
        /// Usual MonoBehaviour Awake method.
        /// </summary>
        public virtual void Awake() {
            _tweenAlpha = GetComponentInChildren<TweenAlpha>();
            _tweeScale = GetComponentInChildren<TweenScale>();
        }

        /// <summary>
        /// Usual MonoBehaviour Start method.
        /// </summary>
        public virtual void Start() {
            StartCoroutine(WaitAndInit());
        }

        /// <summary>
        /// Inits the sliders.
        /// </summary>
        protected virtual void InitSliders() {
        }

        /// <summary>
        /// Slider changes during the 1.1 seconds before _isInitialized is set, including any caused
        /// by InitSliders, do not cancel the tutorial.
        /// </summary>
        private IEnumerator WaitAndInit() {
            yield return new WaitForSeconds(0.1f);
            InitSliders();
            yield return new WaitForSeconds(1f);
            _isInitialized = true;
        }

        /// <summary>
        /// Sets the color.
        /// </summary>
        /// <param name="colors">Colors.</param>
        public void SetColor(Color[] colors)
        {
            for (int i = 0; i < _coloringSprites.Length; i++) {
                // Group i takes colors[i] and groups past the end of colors turn white, so two
                // colors over three groups leave the third group white.
                var color = colors.Length > i ? colors[i] : Color.white;
                var array = _coloringSprites[i];
                foreach (var sprite in array.Sprites) {
                    sprite.color = color;
                }
            }
        }

        [Serializable]
        public class SpritesArray {
            public UISprite[] Sprites;
        }

        /// <summary>
        /// Scroll changed.
        /// </summary>
        /// <param name="slider">Slider.</param>
        public virtual void SliderValueChanged(UISlider slider) {
            if (_isInitialized) {
                CancelTutorial();
            }
        }

        /// <summary>
        /// Calls Completed event
        /// </summary>
        protected void OnCompleted() {
            // Later calls return at once, so Completed and the hide tweens run at most once per
            // instance.
            if (_isCompleted) {
                return;
            }
            _isCompleted = true;
            // Instantiate without a parent places the effect at the scene root, not under this
            // window.
            if(_completeEffectPrefab != null && _completeEffectInstance == null) {
                _completeEffectInstance = Instantiate(_completeEffectPrefab);
            }
            if (Completed != null) {
                Completed();
            }
            StartCoroutine(WaitAndHide());
        }

        private IEnumerator WaitAndHide() {
            yield return new WaitForSeconds(1);
            if(_tweeScale != null) {
                // Both tweens are shortened to half a second before they reverse; _tweenAlpha must
                // exist whenever _tweeScale does.
                _tweeScale.duration = _tweenAlpha.duration = 0.5f;
                _tweeScale.PlayReverse();
                _tweenAlpha.PlayReverse();
            }
        }

        /// <summary>
        /// Destroy this instance if completed.
        /// </summary>
        public void Destroy() {
            // Destroys the window only once its scale is exactly zero, as it is after the scale
            // tween has fully reversed.
            if (transform.localScale == Vector3.zero) {
                Destroy(gameObject);
            }
        }
    }
}
