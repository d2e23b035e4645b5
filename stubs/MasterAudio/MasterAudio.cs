// Stand-in for DarkTonic.MasterAudio.MasterAudio (the audio plug-in is not available here): plays nothing;
// keeps which sound groups play per transform (null = without transform) and which buses are muted. While the
// mixer is muted (PersistentAudioSettings.MixerMuted), no sound starts.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
	public static class MasterAudio
	{
		internal static readonly List<KeyValuePair<string, Transform>> Playing = new List<KeyValuePair<string, Transform>>();
		internal static readonly HashSet<string> MutedBuses = new HashSet<string>();

		public static bool PlaySoundAndForget(string sType)
		{
			return PlaySound3DAtTransformAndForget(sType, null);
		}

		public static bool PlaySound3DAtTransformAndForget(string sType, Transform sourceTrans)
		{
			if (PersistentAudioSettings.MixerMuted == true)
				return false;
			Playing.Add(new KeyValuePair<string, Transform>(sType, sourceTrans));
			return true;
		}

		public static void StopSoundGroupOfTransform(Transform trans, string sType)
		{
			Playing.RemoveAll(p => p.Key == sType && p.Value == trans);
		}

		public static void StopAllOfSound(string sType)
		{
			Playing.RemoveAll(p => p.Key == sType);
		}

		public static bool IsSoundGroupPlaying(string sType)
		{
			Playing.RemoveAll(p => (object)p.Value != null && p.Value == null);
			return Playing.Any(p => p.Key == sType);
		}

		public static void MuteBus(string busName)
		{
			MutedBuses.Add(busName);
		}

		public static void UnmuteBus(string busName, bool shouldCheckMuteStatus = true)
		{
			MutedBuses.Remove(busName);
		}
	}
}
