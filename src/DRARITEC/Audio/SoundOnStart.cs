/*
 * Starts a sound on this object's transform at Start and stops it when the object is destroyed.
 */
using UnityEngine;

namespace DRARITEC.Audio
{
    public class SoundOnStart : MonoBehaviour
    {
        [SerializeField] private Sound _sound = Sound.None;

        public void Start()
        {
            _sound.Play(transform);
        }

        public void OnDestroy()
        {
            _sound.Stop(transform);
        }
    }
}
