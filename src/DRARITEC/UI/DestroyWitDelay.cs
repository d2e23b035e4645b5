/*
 * Destroys its own GameObject _delay seconds after Start, using a coroutine that waits and then
 * calls Destroy.
 */
using System.Collections;
using UnityEngine;

namespace DRARITEC.UI
{
    public class DestroyWitDelay : MonoBehaviour
    {
        [SerializeField]
        private float _delay;
        
        public void Start()
        {
            StartCoroutine(WaitAndDestroy());
        }

        private IEnumerator WaitAndDestroy()
        {
            yield return new WaitForSeconds(_delay);
            Destroy(gameObject);
        }
    }
}
