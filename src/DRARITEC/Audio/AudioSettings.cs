/*
 * Exposes the persisted MasterAudio mute flags as on/off switches, inverting each flag, with an
 * unset (null) flag read as on.
 */
using DarkTonic.MasterAudio;

namespace DRARITEC.Audio
{
   public class AudioSettings
   {
      
      public bool IsMusicOn()
      {
         return !(PersistentAudioSettings.MusicMuted ?? false);
      }

      public bool IsSoundOn()
      {
         return !(PersistentAudioSettings.MixerMuted ?? false);
      }

      public void ChangeMusicSettings(bool enabled)
      {
         PersistentAudioSettings.MusicMuted = !enabled;
      }

      public void ChangeSoundSetting(bool enabled)
      {
         PersistentAudioSettings.MixerMuted = !enabled;
      }
   }
}
