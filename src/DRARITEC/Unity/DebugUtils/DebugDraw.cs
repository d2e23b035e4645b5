using UnityEngine;

namespace DRARITEC.Unity.DebugUtils
{
    /// <summary>
    /// Draws debug lines with the chosen renderer; nothing is drawn until a renderer is set.
    /// </summary>
    public class DebugDraw
    {
        public enum RendererType
        {
            NONE,
            DEBUG
        }

        private static DebugDraw _instance;

        private RendererType _rendererType;

        public static DebugDraw Instance
        {
            get { return _instance ?? (_instance = new DebugDraw()); }
        }

        public bool DepthTest { get; set; }

        /// <summary>
        /// Seconds a line stays visible.
        /// </summary>
        public float Duration { get; set; }

        public void SetRendererType(RendererType rendererType)
        {
            _rendererType = rendererType;
        }

        public void DrawLine(Vector3 from, Vector3 to, Color color)
        {
            if (_rendererType == RendererType.DEBUG)
            {
                Debug.DrawLine(from, to, color, Duration, DepthTest);
            }
        }
    }
}
