using System;
using System.Collections.Generic;
using System.Linq;
using DRARITEC.UserInput;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace DRARITEC.Bears {
    /// <summary>
    /// An object dragged by touch (through its collider) and dropped onto a fitting PlaceHolder
    /// under the finger; otherwise it goes back to where it started. One object is dragged at a
    /// time, a placed one stays put, and starting a drag ends the wearing tutorial.
    /// </summary>
    public class PlacableObject : SceneObject {
        private static PlacableObject _draggedObject;

        public string Id;

        private Transform _initialParent;
        private Vector3 _initialPosition;
        private Vector2 _lastTouchPosition;
        private bool _isPlaced;

        public event Action<PlacableObject> Placed;

        [Dependency]
        public IInputController InputController { get; set; }

        public void Start() {
            _initialParent = transform.parent;
            _initialPosition = transform.localPosition;
        }

        public void Update() {
            if (_isPlaced) {
                return;
            }

            var touch = InputController.Touches.FirstOrDefault();
            if (_draggedObject == null && touch != null && RaycastAll(touch.Position).Any(hit => hit.transform == transform)) {
                _draggedObject = this;
                WearTutorial.Cancel();
            }

            if (_draggedObject != this) {
                return;
            }

            if (touch != null) {
                _lastTouchPosition = touch.Position;
                var camera = Camera.main;
                var depth = camera.WorldToScreenPoint(transform.position).z;
                transform.position = camera.ScreenToWorldPoint(new Vector3(touch.Position.x, touch.Position.y, depth));
                return;
            }

            _draggedObject = null;
            var placeHolder = RaycastAll(_lastTouchPosition).Select(hit => hit.transform.GetComponent<PlaceHolder>())
                .FirstOrDefault(p => p != null && p.CanAccept(this));
            if (placeHolder == null) {
                ReturnToInitialParent();
                return;
            }

            _isPlaced = true;
            placeHolder.Accept(this);
            if (Placed != null) {
                Placed(this);
            }
        }

        public void ReturnToInitialParent() {
            transform.SetParent(_initialParent);
            transform.localPosition = _initialPosition;
        }

        private static IEnumerable<RaycastHit> RaycastAll(Vector2 screenPosition) {
            return Physics.RaycastAll(Camera.main.ScreenPointToRay(screenPosition));
        }
    }
}
