using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace DRARITEC.Bears
{
    /// <summary>
    /// Base of objects that act only while active.
    /// </summary>
    public class ActivatableObject : SceneObject
    {
        [SerializeField]
        protected bool _isActive = true;
    }
}
