/*
 * Plays named FX entries through the object pool. Play looks up an entry by name and stops any
 * instance of that name still playing. It then pops a pooled copy of the entry's prefab parented
 * to the first mount point and hands the mount points to the copy's IMountableFX component. The
 * copy is wrapped in a PlayingFX and recorded under the entry name. Stop and OnDestroy stop
 * recorded instances and release them, so each name has at most one live instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRARITEC.Unity;
using DRARITEC.Unity.ObjectPool;
using UnityEngine;

namespace DRARITEC.Animation
{
	/// <summary>
	/// FXContainer
	/// </summary>
	public class FXContainer : MonoBehaviour
	{
		#region Properties

		#region Public
		/// <summary>
		/// Starts with one entry named "New Entry". Names are not checked for uniqueness, and
		/// lookups take the first match, so later entries with a duplicate name are never played.
		/// </summary>
		[SerializeField] private List<FXContainerEntry> _containerEntries = new List<FXContainerEntry> { new FXContainerEntry { EntryName = "New Entry" } };

		public IEnumerable<FXContainerEntry> ContainerEntries => _containerEntries;
		#endregion
		#endregion

		#region Fields

		#region Private
		/// <summary>
		/// Keyed by entry name and holding the PlayingFX currently alive for that name.
		/// </summary>
		private IDictionary<string, PlayingFX> _playingFxs = new Dictionary<string, PlayingFX>();
		#endregion
		#endregion

		#region MonoBehaviours

		/// <summary>
		/// Stops every live instance, which hands it back to the pool, before the container goes
		/// away.
		/// </summary>
		public void OnDestroy()
		{
			foreach (var fx in _playingFxs)
			{
				fx.Value.Stop();
			}
			_playingFxs.Clear();
		}

		#endregion

		public void AddNewEntry()
		{
			_containerEntries.Add(new FXContainerEntry());
		}

		public void RemoveEntry(FXContainerEntry entry)
		{
			if (_containerEntries.Contains(entry))
			{
				_containerEntries.Remove(entry);
			}
		}

		#region Methods

		#region Public

		/// <summary>
		/// Spawn FX of container 'entryName' on 'mountPoints'.
		/// </summary>

		/// <param name="mountPoints">Parent for all particle systems will be instantiated.</param>
		/// <param name="entryName">FX entry name in container.</param>
		public void Play(string entryName, IEnumerable<GameObject> mountPoints)
		{
			Debug.LogWarning("Play "+entryName);
			var entry = _containerEntries.FirstOrDefault(ci => ci.EntryName == entryName);
			if (entry == null)
			{
				Debug.LogError(string.Format("Either couldn't find FXEntry for \"{0}\" or something is missing inside it.", entryName));
				return;
			}
			if (entry.PrefabFX == null)
			{
				Debug.LogError("Missing prefab on "+entry.EntryName);
				return;
			}
			// mountPoints must not be null and is enumerated several times below, so it must yield
			// the same items each time.
			if (mountPoints.Count()<=0)
			{
				Debug.LogError("Missing mount point on "+entry.EntryName);
				return;
			}
			// Restarting an entry stops its previous instance first, which also keeps the Add
			// below from hitting a duplicate key.
			if (_playingFxs.TryGetValue(entryName, out var playingFx))
			{
				playingFx.Stop();
				_playingFxs.Remove(entryName);
			}
			// The first mount point's transform becomes the parent, so that element must not be
			// null even though later null mounts are only logged.
			var poolObject = PoolManagerSingleton.Pop(entry.PrefabFX.gameObject, Vector3.zero, mountPoints.First().transform, true);
			// The mount points are set on the spawned instance, since a pooled instance keeps those of
			// its last play. Null mounts are skipped without using an index, so the remaining mounts
			// shift down.
			var mountableFx = GetMountableFX(poolObject.Instance);
			if (mountableFx!=null)
			{


				int idx = 0;
				foreach(var mount in mountPoints) 
				{
					if (mount!=null) 
						mountableFx.SetMountPoint(idx++, mount.transform);
					else
						Debug.LogError("Null mount point for '"+entry.EntryName+"'");

				}
				// For a StretchFX with two automatic mounts and one non-null mount point, idx ends
				// at 1, below 2, so an error is logged but the effect still plays. With more
				// mounts than its count, StretchFX.SetMountPoint throws.
				if (idx<mountableFx.MountPointsCount)
				{
					Debug.LogError("Not enougth mount points for '"+entry.EntryName+"'");
				}

			}

			playingFx = new PlayingFX(poolObject);
			// Play returns the same PlayingFX, so it can be started and stored in one step.
			_playingFxs.Add(entryName, playingFx.Play());
		}//Play()

		public void Stop(string entryName)
		{
			Debug.LogWarning("Stop "+entryName);
			if (_playingFxs.TryGetValue(entryName, out var playingFx))
			{
				playingFx.Stop();
				_playingFxs.Remove(entryName);
			}
		}

		public int GetMountPointsCount(string entryName)
		{			
			var entry = _containerEntries.FirstOrDefault(ci => ci.EntryName == entryName);
			if (entry!=null)
			{
				var mountableFx = GetMountableFX(entry.PrefabFX.gameObject);
				if (mountableFx!=null)
					return mountableFx.MountPointsCount;
			}
			// Falls back to one mount point when the name is not found or the prefab has no
			// IMountableFX.
			return 1;

		}

		#endregion Public

		#region Private

		/// <summary>
		/// Get feasible IMountableFX
		/// </summary>
		private static IMountableFX GetMountableFX(GameObject fx)
		{
			// Only the first component implementing IMountableFX is used; any others are ignored.
			var comps = fx.GetComponents(typeof(IMountableFX));
			if(comps!=null && comps.Length > 0)
			{
				return comps[0] as IMountableFX;
			}
			return null;
		}

		#endregion Private

		#endregion Methods
	}//class FXContainer
}//namespace DRARITEC.Animation
