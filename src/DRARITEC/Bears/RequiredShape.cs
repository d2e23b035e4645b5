/*
 * Detects when the clay covers a target shape. After a three-second delay it checks every frame
 * whether each clay element's position lies inside a layer-11 collider. Once that count reaches
 * the total element count of its masses, it calls Done on the parent minigame.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace DRARITEC.Bears {
    public class RequiredShape : MonoBehaviour {
        private Collider2D _collider;
        [SerializeField]
        private Mass[] _masses;

        public UITexture FormSprite;
        public UITexture FormCompleteSprite;
        private int _elementsAmount;
        private int _mask;
        private bool _isStarted;

        private MinigameBase _minigame;

        public void Awake() {
            _collider = GetComponent<Collider2D>();
            _mask = 1 << 10;
        }

        public void Start() {
            _elementsAmount = _masses.Sum(m => m.ElementsAmount);
            StartCoroutine(WaitAndStart());
            // Putting this object on layer 11 is what lets the OverlapPoint queries in Update find
            // its collider.
            gameObject.layer = 11;
            _minigame = GetComponentInParent<MinigameBase>();
        }

        private IEnumerator WaitAndStart() {
            yield return new WaitForSeconds(3);
            _isStarted = true;
        }

        public void Update() {
            if (!_isStarted) {
                return;
            }

            if(_minigame != null && _minigame.IsDone) {
                return;
            }

            int hits = 0;
            foreach (var mass in _masses) {
                foreach (var stuff in mass._stuff) {
                    var col = Physics2D.OverlapPoint(stuff.transform.position, 1 << 11);
                    if (col != null)
                    {
                        hits++;
                    }
                }
            }

            // Example: masses of 10 and 6 elements give a total of 16, so Done fires only when all
            // 16 points hit.
            if (hits >= _elementsAmount && _minigame != null)
            {
                _minigame.Done();
            }
        }
    }
}
