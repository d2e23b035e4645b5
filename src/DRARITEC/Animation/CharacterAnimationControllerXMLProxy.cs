/*
 * Holds an XML-serializable snapshot of a BaseAnimationController's animation events. The
 * constructor copies sound and composite FX events into proxy lists. LoadSettings later rebuilds
 * the controller's event list from those lists. Name is written as an XML attribute and each list
 * as an XML array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

using DRARITEC.Audio;

using UnityEngine;

namespace DRARITEC.Animation
{
	public class CharacterAnimationControllerXmlProxy
	{
		#region Properties
		#region Public

		[XmlAttribute("Name")] public string Name;
		[XmlArray("AudioEvents")] public List<AudioEventProxy> AudioEvents = new List<AudioEventProxy>();
		[XmlArray("CompositeFXEvents")] public List<CompositeFXProxy> CompositeFXEvents = new List<CompositeFXProxy>();
		#endregion Public
		#endregion Properties



		#region BaseOverrides
		#region Constructors

		/// <summary>
		/// XmlSerializer needs a public parameterless constructor, and the new() constraint on the
		/// serializer's loaders needs one as well.
		/// </summary>
		public CharacterAnimationControllerXmlProxy()
		{}

		public CharacterAnimationControllerXmlProxy(string name, BaseAnimationController controller)
		{
			Name = name;

			// OfType filters by runtime type, so events of any other IAnimationEvent kind are not
			// stored and are missing after a restore.
			AddAudioEvents(controller.AnimationEvents.OfType<SoundAnimationEvent>());
			AddCompositeFxEvents(controller.AnimationEvents.OfType<CompositeFXEvent>());

			Debug.Log(string.Format("Made a backup for \"{0}\".", controller.name));
		}
		#endregion Constructors
		#endregion BaseOverrides



		#region Methods
		#region Public

		public void LoadSettings(ref BaseAnimationController controller)
		{
			// Replaces the whole list, so events already on the controller are discarded, not
			// merged.
			controller.AnimationEvents = new List<IAnimationEvent>();

			foreach (var e in AudioEvents)
			{
				var ae = new SoundAnimationEvent();
				// Each proxy fills the new event and receives the controller's transform.
				e.LoadSettings(ref ae, controller.transform);
				controller.AnimationEvents.Add(ae);
			}//foreach(var)

			// Composite FX events are appended after all audio events, so the original
			// interleaving of the two kinds is not kept.
			foreach (var e in CompositeFXEvents)
			{
				var cfxe = new CompositeFXEvent();
				e.LoadSettings(ref cfxe, controller.transform);
				controller.AnimationEvents.Add(cfxe);
			}

			Debug.Log(string.Format("Restored events count: {0} audio, {1} composite fx", AudioEvents.Count, CompositeFXEvents.Count));
			Debug.Log(string.Format("\"{0}\" restored from backup.", controller.name));
		}//LoadSettings()
		#endregion Public



		#region Private

		private void AddAudioEvents(IEnumerable<SoundAnimationEvent> events)
		{
			foreach (var e in events)
			{
				AudioEvents.Add(new AudioEventProxy(e));
			}
		}//AddAudioEvents()

		private void AddCompositeFxEvents(IEnumerable<CompositeFXEvent> events)
		{
			foreach (var e in events)
			{
				CompositeFXEvents.Add(new CompositeFXProxy(e));
			}
		}//AddCompositeFxEvents()
		#endregion Private
		#endregion Methods
	}//class CharacterAnimationControllerXmlProxy
}//namespace DRARITEC.Animation
