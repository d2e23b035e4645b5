using DarkTonic.MasterAudio;
using UnityEngine;

namespace DRARITEC.Audio
{
    /// <summary>
    /// Each Sound plays the MasterAudio sound group of the same name. Sound.None does nothing.
    /// </summary>
    public static class SoundExtensions
    {
        public static void Play(this Sound sound)
        {
            if (sound != Sound.None)
            {
                MasterAudio.PlaySoundAndForget(sound.ToString());
            }
        }

        /// <summary>
        /// Plays at the transform, so Stop with the same transform ends it.
        /// </summary>
        public static void Play(this Sound sound, Transform transform)
        {
            if (sound != Sound.None)
            {
                MasterAudio.PlaySound3DAtTransformAndForget(sound.ToString(), transform);
            }
        }

        /// <summary>
        /// Stops the group wherever it plays, then plays it again from the start.
        /// </summary>
        public static void PlayAfterStop(this Sound sound)
        {
            if (sound != Sound.None)
            {
                MasterAudio.StopAllOfSound(sound.ToString());
                MasterAudio.PlaySoundAndForget(sound.ToString());
            }
        }

        public static void Stop(this Sound sound, Transform transform)
        {
            if (sound != Sound.None)
            {
                MasterAudio.StopSoundGroupOfTransform(transform, sound.ToString());
            }
        }

        /// <summary>
        /// True while any voice of the group plays, at any transform.
        /// </summary>
        public static bool IsPlaying(this Sound sound)
        {
            return sound != Sound.None && MasterAudio.IsSoundGroupPlaying(sound.ToString());
        }
    }
}
