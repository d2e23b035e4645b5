/*
 * Ties a sound to the component's enabled lifetime: it starts on this transform when enabled and
 * stops when disabled.
 */
using UnityEngine;

namespace DRARITEC.Audio
{
    public class SoundBetweenEnableAndDisable : MonoBehaviour
    {
        [SerializeField] private Sound _sound = Sound.None;

        public void OnEnable()
        {
            _sound.Play(transform);
        }

        public void OnDisable()
        {
            _sound.Stop(transform);
        }
    }
}
