/*
 * Plays its configured sound, with no transform passed, whenever OnClick is called; the sound can
 * be replaced through a write-only property.
 */
using DRARITEC.Audio;
using UnityEngine;

namespace DRARITEC.Audio
{
    public class TapSound : MonoBehaviour
    {
        [SerializeField] private Sound _sound;

        public Sound Sound
        {
            set { _sound = value; }
        }

        public void OnClick()
        {
            _sound.Play();
        }
    }
}
