using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace DRARITEC.Bears {
    /// <summary>
    /// Represents scroll view with shape plates.
    /// </summary>
    public class SelectShapeWnd : SceneObject {
        /// <summary>
        /// Scroll view holding the shape plates.
        /// </summary>
        private UIScrollView _scrollView;

        private void Start() {
        }
    }
}
