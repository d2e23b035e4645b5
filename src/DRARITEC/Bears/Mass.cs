using System.Linq;
using DRARITEC.UserInput;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace DRARITEC.Bears {
    /// <summary>
    /// A clay mass made of the StuffElements below it. A touch on one of its elements drags that
    /// element until the touch ends; elements with their collider off can't be taken.
    /// </summary>
    public class Mass : SceneObject {
        /// <summary>
        /// Elements are put on layer 10 so touches find them apart from the required shape, which
        /// lies beneath on layer 11.
        /// </summary>
        private const int ElementsLayer = 10;

        [HideInInspector]
        public StuffElement[] _stuff;

        private StuffElement _dragged;

        [Dependency]
        public IInputController InputController { get; set; }

        public int ElementsAmount {
            get { return _stuff.Length; }
        }

        public override void Awake() {
            base.Awake();
            _stuff = GetComponentsInChildren<StuffElement>();
            foreach (var element in _stuff) {
                element.gameObject.layer = ElementsLayer;
            }
        }

        public void Update() {
            var touch = InputController.Touches.FirstOrDefault();
            if (touch == null) {
                _dragged = null;
                return;
            }

            var camera = Camera.main;
            var depth = camera.WorldToScreenPoint(transform.position).z;
            var point = camera.ScreenToWorldPoint(new Vector3(touch.Position.x, touch.Position.y, depth));
            if (_dragged == null) {
                var hit = Physics2D.OverlapPoint(point, 1 << ElementsLayer);
                _dragged = hit == null ? null : _stuff.FirstOrDefault(element => element.gameObject == hit.gameObject);
            }

            if (_dragged != null) {
                _dragged.transform.position = new Vector3(point.x, point.y, _dragged.transform.position.z);
            }
        }
    }
}
