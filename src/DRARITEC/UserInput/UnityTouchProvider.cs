using System.Collections.Generic;
using UnityEngine;

namespace DRARITEC.UserInput
{

    /// <summary>
    /// Reads UnityEngine.Input once per Update: the touches when there are any, else the left mouse
    /// button. A press released within TapMaxDuration seconds and TapMaxDistance pixels of where it
    /// began is a tap.
    /// </summary>
    internal class UnityTouchProvider : ITouchProvider
    {

        private const float TapMaxDuration = 0.5f;
        private const float TapMaxDistance = 20f;
        private const int MouseId = -1;

        private readonly List<Touch> _touches = new List<Touch>();
        private readonly Dictionary<int, KeyValuePair<float, Vector2>> _starts = new Dictionary<int, KeyValuePair<float, Vector2>>();

        public IEnumerable<Touch> Touches
        {
            get { return _touches; }
        }

        /// <summary>
        /// Change of the distance between two touches since the last frame; positive when spreading.
        /// </summary>
        public float DeltaZoom { get; private set; }

        /// <summary>
        /// Presses that began before the clear are forgotten, so their release is not a tap.
        /// </summary>
        public void ClearTouches()
        {
            _touches.Clear();
            _starts.Clear();
            DeltaZoom = 0;
        }

        public void Update()
        {
            _touches.Clear();
            DeltaZoom = 0;

            if (Input.touchCount > 0)
            {
                var touches = Input.touches;
                foreach (var touch in touches)
                {
                    Add(touch.fingerId, touch.position, touch.phase == TouchPhase.Began,
                        touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled, touch.phase == TouchPhase.Ended);
                }

                if (touches.Length == 2)
                {
                    var distance = (touches[0].position - touches[1].position).magnitude;
                    var lastDistance = (touches[0].position - touches[0].deltaPosition - (touches[1].position - touches[1].deltaPosition)).magnitude;
                    DeltaZoom = distance - lastDistance;
                }
            }
            else if (Input.GetMouseButton(0) || Input.GetMouseButtonUp(0))
            {
                var released = Input.GetMouseButtonUp(0);
                Add(MouseId, Input.mousePosition, Input.GetMouseButtonDown(0), released, released);
            }
        }

        private void Add(int id, Vector2 position, bool began, bool ended, bool canTap)
        {
            if (began)
            {
                _starts[id] = new KeyValuePair<float, Vector2>(Time.time, position);
            }

            var isTap = false;
            if (ended && _starts.TryGetValue(id, out var start))
            {
                isTap = canTap && Time.time - start.Key <= TapMaxDuration && (position - start.Value).magnitude <= TapMaxDistance;
                _starts.Remove(id);
            }

            _touches.Add(new Touch(position, isTap));
        }

    }

}
