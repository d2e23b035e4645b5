namespace DRARITEC.Unity.DebugUtils
{
    /// <summary>
    /// Settings for drawing debug lines: the renderer, depth test and how long a line stays.
    /// </summary>
    public class DebugDraw
    {
        public enum RendererType
        {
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
    }
}
