/*
 * Wraps an injected touch provider behind an enable switch. Touches and the zoom delta are read
 * straight from the provider, Update polls it only while enabled, and turning the switch off
 * clears the provider's touches so no stale input is left behind.
 */
using System.Collections.Generic;	using System.Linq;
using UnityDI;						using UnityEngine;

namespace DRARITEC.UserInput
{
    internal class InputController : IInputController {
        private bool _isEnabled;

        #region Dependencies

        [Dependency]
        public ITouchProvider TouchProvider {
            private get;
            set;
        }

        #endregion

        public bool IsEnabled {
            get { return _isEnabled; }
            set {
                _isEnabled = value;
                if (!_isEnabled) {
                    ResetTouches();
                }
            }
        }
        
        public IEnumerable<Touch> Touches {
            get { return TouchProvider.Touches; }
        }

        public float DeltaZoom {
            get { return TouchProvider.DeltaZoom; }
        }

        /// <summary>
        /// Assigning true skips the reset branch, so the constructor never reads TouchProvider,
        /// which is injected only after construction.
        /// </summary>
        public InputController() {
            IsEnabled = true;
        }

        public void ResetTouches() {
            TouchProvider.ClearTouches();
        }

        public void Update() {
            if (!IsEnabled)
                return;
			
            TouchProvider.Update();
        }
    }
}
