// Stand-in for DarkTonic.MasterAudio.PersistentAudioSettings (the audio plug-in is not available here):
// the music and mixer mute flags, kept in PlayerPrefs; null while never set.
using UnityEngine;

namespace DarkTonic.MasterAudio
{
	public static class PersistentAudioSettings
	{
		public static bool? MusicMuted
		{
			get { return Get("MA_musicMute"); }
			set { Set("MA_musicMute", value); }
		}

		public static bool? MixerMuted
		{
			get { return Get("MA_mixerMute"); }
			set { Set("MA_mixerMute", value); }
		}

		private static bool? Get(string key)
		{
			return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetInt(key) != 0 : (bool?)null;
		}

		private static void Set(string key, bool? value)
		{
			if (value.HasValue)
				PlayerPrefs.SetInt(key, value.Value ? 1 : 0);
			else
				PlayerPrefs.DeleteKey(key);
		}
	}
}
