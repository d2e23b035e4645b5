/*
 * Hides its own GameObject _delay seconds after Start, using a coroutine that waits and then calls
 * SetActive(false).
 */
using System.Collections;
using UnityEngine;

namespace DRARITEC.UI
{
    public class DeactivateWitDelay : MonoBehaviour
    {
        [SerializeField]
        private float _delay;
        
        public void Start()
        {
            StartCoroutine(WaitAndDeactivate());           
        }

        private IEnumerator WaitAndDeactivate()
        {
            yield return new WaitForSeconds(_delay);
            gameObject.SetActive(false);
        }
    }
}
