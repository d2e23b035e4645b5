using System.Xml.Serialization;

using DRARITEC.Audio;
using DRARITEC.Unity.Extensions;

using UnityEngine;

namespace DRARITEC.Animation
{
	/// <summary>
	/// XML form of a SoundAnimationEvent. The target is kept by name and found again under the
	/// controller; an empty or unknown name means the controller's own object.
	/// </summary>
	public class AudioEventProxy
	{
		[XmlAttribute("AnimationName")] public string AnimationName;
		[XmlAttribute("Sound")] public Sound Sound = Sound.None;
		[XmlAttribute("TimeToPlay")] public float TimeToPlay;
		[XmlAttribute("TimeToStop")] public float TimeToStop = -1f;
		[XmlAttribute("Target")] public string Target;

		public AudioEventProxy()
		{}

		public AudioEventProxy(SoundAnimationEvent e)
		{
			AnimationName = e.AnimationName;
			Sound = e.Sound;
			TimeToPlay = e.TimeToPlay;
			TimeToStop = e.TimeToStop;
			Target = e.TargetGameObject != null ? e.TargetGameObject.name : null;
		}

		public void LoadSettings(ref SoundAnimationEvent e, Transform root)
		{
			e.AnimationName = AnimationName;
			e.Sound = Sound;
			e.TimeToPlay = TimeToPlay;
			e.TimeToStop = TimeToStop;
			var target = string.IsNullOrEmpty(Target) ? null : root.gameObject.FindChildRecoursively(Target);
			e.TargetGameObject = target != null ? target : root.gameObject;
		}
	}//class AudioEventProxy
}//namespace DRARITEC.Animation
