using System;
using System.Collections.Generic;
using UnityEngine;

namespace DRARITEC.DRM
{
	/// <summary>
	/// Runs actions queued from other threads (Java callbacks) in the next Update of one kept
	/// object. Actions queued before initUnityThread wait until it is called.
	/// </summary>
	public class UnityThread : MonoBehaviour
	{
		private static UnityThread _instance;
		private static readonly List<Action> _queue = new List<Action>();

		/// <summary>
		/// Creates the object once; later calls do nothing. It is hidden in the hierarchy unless visible.
		/// </summary>
		public static void initUnityThread(bool visible = false)
		{
			if (_instance != null)
			{
				return;
			}

			var holder = new GameObject("UnityThread");
			if (!visible)
			{
				holder.hideFlags = HideFlags.HideInHierarchy;
			}
			DontDestroyOnLoad(holder);
			_instance = holder.AddComponent<UnityThread>();
		}

		public static void executeInUpdate(Action action)
		{
			lock (_queue)
			{
				_queue.Add(action);
			}
		}

		/// <summary>
		/// The queue is copied under the lock, so actions may queue more actions for the next frame.
		/// </summary>
		public void Update()
		{
			Action[] actions;
			lock (_queue)
			{
				actions = _queue.ToArray();
				_queue.Clear();
			}

			foreach (var action in actions)
			{
				action();
			}
		}
	}
}
