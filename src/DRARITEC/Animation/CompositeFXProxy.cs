using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

using DRARITEC.Unity.Extensions;

using UnityEngine;

namespace DRARITEC.Animation
{
	/// <summary>
	/// XML form of a CompositeFXEvent. The FXContainer's object and the mount points are kept by
	/// name and found again under the controller; an empty container name, or the controller's own
	/// name, means the controller's own object.
	/// </summary>
	public class CompositeFXProxy
	{
		[XmlAttribute("AnimationName")] public string AnimationName;
		[XmlAttribute("EntryName")] public string EntryName;
		[XmlAttribute("TimeToPlay")] public float TimeToPlay;
		[XmlAttribute("TimeToStop")] public float TimeToStop = -1f;
		[XmlAttribute("Container")] public string Container;
		[XmlArray("MountPoints")] public List<string> MountPoints = new List<string>();

		public CompositeFXProxy()
		{}

		public CompositeFXProxy(CompositeFXEvent e)
		{
			AnimationName = e.AnimationName;
			EntryName = e.EntryName;
			TimeToPlay = e.TimeToPlay;
			TimeToStop = e.TimeToStop;
			Container = e.FXContainer != null ? e.FXContainer.name : null;
			MountPoints = e.MountPoints.Where(m => m != null).Select(m => m.name).ToList();
		}

		public void LoadSettings(ref CompositeFXEvent e, Transform root)
		{
			e.AnimationName = AnimationName;
			e.EntryName = EntryName;
			e.TimeToPlay = TimeToPlay;
			e.TimeToStop = TimeToStop;
			var container = string.IsNullOrEmpty(Container) || Container == root.name ? root.gameObject : root.gameObject.FindChildRecoursively(Container);
			e.FXContainer = container != null ? container.GetComponent<FXContainer>() : null;
			e.MountPoints = MountPoints.Select(m => root.gameObject.FindChildRecoursively(m)).ToList();
			if (e.FXContainer == null)
			{
				Debug.LogWarning(string.Format("Couldn't find FXContainer \"{0}\" under \"{1}\"", Container, root.name));
			}
		}
	}//class CompositeFXProxy
}//namespace DRARITEC.Animation
