using UnityEngine;

namespace DRARITEC.Unity
{
    /// <summary>
    /// Gives each renderer its own material so changes on this object don't show on others sharing
    /// the material.
    /// </summary>
    internal class SharedMaterialDetacher : MonoBehaviour
    {
        [HideInInspector, SerializeField]
        private Material _materialCopy;

        public void Awake()
        {
            Renderer renderer = null;
            renderer = GetComponent<Renderer>();

            if (renderer == null)
            {
                return;
            }

            // The copy is made from the shared material, since reading renderer.material would
            // make a second copy that nothing destroys.
            _materialCopy = new Material(renderer.sharedMaterial);
            
            renderer.material = _materialCopy;
        }

        public void OnDestroy()
        {
            if (_materialCopy != null)
            {
                // Materials made at runtime are not freed with the object, so the copy is
                // destroyed here to avoid leaking it.
                DestroyImmediate(_materialCopy);
            }
        }
    }
}
