/*
 * Base class for scene components that get their dependencies from the static Builder, which
 * SceneObjectBuilder sets when constructed. BuiltUp makes injection run at most once, whether
 * Awake or an explicit BuildUp comes first.
 */
using UnityEngine;

namespace UnityDI.SceneObjectBinding
{
    public class SceneObject : MonoBehaviour
    {
        /// <summary>
        /// Must be set before any SceneObject awakes; a null Builder makes BuildUp throw
        /// NullReferenceException.
        /// </summary>
        public static IBuilder Builder { get; set; }

        public bool BuiltUp { get; private set; }

        public virtual void Awake()
        {
            if (!BuiltUp)
            {
                BuiltUp = true;

                Builder.BuildUp(this);

                var initializable = this as IInitializable;
                initializable?.Initialize();
            }
        }

        /// <summary>
        /// Calling this before Awake makes Awake skip both injection and Initialize.
        /// </summary>
        public void BuildUp()
        {
            if (!BuiltUp)
            {
                BuiltUp = true;

                Builder.BuildUp(this);
            }
        }
    }
}
