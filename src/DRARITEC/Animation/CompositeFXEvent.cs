/*
 * Plays an FXContainer entry on the mount points as an animation event, and stops it again only
 * when this event's own Play reached a container.
 */
using System.Collections.Generic;

using UnityEngine;

namespace DRARITEC.Animation
{
	/// <summary>
	/// Plays the FXContainer entry EntryName on MountPoints; Stop and Leave stop it if it plays.
	/// </summary>
	public class CompositeFXEvent : IAnimationEvent
	{
		/// <summary>
		/// Set only by a Play that found a container, so Stop calls the container only after such a
		/// Play.
		/// </summary>
		private bool _isPlaying;

		public string AnimationName { get; set; } = string.Empty;
		public float TimeToPlay { get; set; }
		public float TimeToStop { get; set; } = -1f;

		public FXContainer FXContainer { get; set; }
		public string EntryName { get; set; }
		public List<GameObject> MountPoints { get; set; } = new List<GameObject>();

		public void Enter()
		{
		}

		public void Play()
		{
			if (FXContainer != null)
			{
				FXContainer.Play(EntryName, MountPoints);
				_isPlaying = true;
			}
		}

		public void Stop()
		{
			if (_isPlaying && FXContainer != null)
			{
				FXContainer.Stop(EntryName);
			}
			// Cleared even without a container, so a repeated Stop or Leave does nothing.
			_isPlaying = false;
		}

		public void Leave()
		{
			Stop();
		}
	}
}
