using System.Collections;
using System.Linq;
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace DRARITEC.Bears {
    /// <summary>
    /// Shows how to place an object: the first of PlacableObjects glides to a fitting PlaceHolder,
    /// then OnItemReturned ends the tutorial.
    /// </summary>
    public class PlacableObjTuturialBase : MonoBehaviour {
        [SerializeField]
        private float _moveTime = 1f;

        protected PlacableObject[] PlacableObjects { get; set; }

        protected PlacableObject TutorialPlacableObject { get; private set; }

        protected void Init() {
            TutorialPlacableObject = PlacableObjects.FirstOrDefault();
            StartCoroutine(ShowCoroutine(TutorialPlacableObject));
        }

        private IEnumerator ShowCoroutine(PlacableObject item) {
            var target = item == null ? null : FindObjectsOfType<PlaceHolder>().FirstOrDefault(p => p.CanAccept(item));
            if (target != null) {
                var from = item.transform.position;
                for (float time = 0f; time < _moveTime; time += Time.deltaTime) {
                    item.transform.position = Vector3.Lerp(from, target.transform.position, time / _moveTime);
                    yield return null;
                }
            }
            OnItemReturned(item);
        }

        /// <summary>
        /// Stops the demonstration, also when the tutorial is ended early.
        /// </summary>
        protected virtual void OnItemReturned(PlacableObject placableObject) {
            StopAllCoroutines();
        }
    }
}
