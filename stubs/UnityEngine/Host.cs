// Stand-in only (no Unity counterpart): host API part 1 for the example program and the tests. It registers
// and loads scenes, makes prefab templates, runs the frame loop over virtual time and resets the engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class Host
	{
		internal const float FrameTime = 1f / 30f;
		internal static int s_frame, s_defer, s_active = -1, s_pendingLoad = -1;
		internal static double s_time;
		static bool s_inFrame, s_loading;
		static GameObject s_templates;
		internal static readonly List<(string name, Action build)> s_scenes = new List<(string, Action)>();
		internal static readonly List<AsyncOperation> s_asyncLoads = new List<AsyncOperation>();
		internal static readonly List<(Object obj, double due)> s_destroys = new List<(Object, double)>();
		internal static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> s_invokes = new List<Invocation>();

		internal class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public double due;
			public int frame;
		}

		public static bool QuitRequested { get; internal set; }

		static partial void ResetServices();
		static partial void ResetSimulation();
		static partial void FixedStepSimulation();
		static partial void AnimateSimulation(float deltaTime);

		public static void RegisterScene(string name, Action build) => s_scenes.Add((name, build));

		public static GameObject MakeTemplate(GameObject go)
		{
			if (s_templates == null)
			{
				s_templates = new GameObject("Templates");
				s_templates.SetActive(false);
				s_templates.m_keep = true;
			}
			go.transform.SetParent(s_templates.transform, false);
			return go;
		}

		public static void LoadFirstScene() => RequestLoad(0);

		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames; i++)
				Frame();
		}

		public static void Run(float seconds)
		{
			for (int i = (int)Math.Ceiling(seconds * 30.0 - 1e-4); i > 0 && !QuitRequested; i--)
				Frame();
		}

		public static bool Click(string objectName)
		{
			for (int i = Object.s_all.Count - 1; i >= 0; i--)
				if (Object.s_all[i] is GameObject go && !go.m_destroyed && go.m_name == objectName && go.activeInHierarchy)
				{
					go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
					return true;
				}
			return false;
		}

		public static void Pause() => Broadcast("OnApplicationPause", true);

		public static void Resume() => Broadcast("OnApplicationPause", false);

		/// <summary>As in Unity, every live object is destroyed after OnApplicationQuit (OnDisable and OnDestroy run).</summary>
		public static void Quit()
		{
			Broadcast("OnApplicationQuit", null);
			QuitRequested = true;
			DestroyRoots(true);
		}

		public static void Reset()
		{
			s_loading = true;
			DestroyRoots(true);
			Object.s_all.Clear();
			MonoBehaviour.s_list.Clear();
			MonoBehaviour.s_starts.Clear();
			s_scenes.Clear();
			s_asyncLoads.Clear();
			s_destroys.Clear();
			s_coroutines.Clear();
			s_invokes.Clear();
			s_templates = null;
			s_frame = s_defer = 0;
			s_active = s_pendingLoad = -1;
			s_time = 0;
			s_inFrame = s_loading = false;
			QuitRequested = false;
			ResetServices();
			ResetSimulation();
		}

		static void DestroyRoots(bool kept)
		{
			foreach (var o in Object.s_all.ToArray())
				if (o is GameObject go && !go.m_destroyed && go.transform.m_parent == null && (kept || !go.m_keep))
					go.DestroyNow();
		}

		static void Broadcast(string message, object arg)
		{
			foreach (var b in MonoBehaviour.s_list.ToArray())
				if (!b.m_destroyed && b.m_go.activeInHierarchy)
					b.Call(message, arg, arg != null);
		}

		internal static int SceneIndex(string name)
		{
			int index = s_scenes.FindIndex(s => s.name == name);
			if (index < 0)
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
			return index;
		}

		/// <summary>Loads at once outside a frame; during a frame or a load, at its end (Unity loads at a frame's end).</summary>
		internal static void RequestLoad(int index)
		{
			if (index < 0 || index >= s_scenes.Count)
			{
				Debug.LogError("Scene with build index " + index + " couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			s_pendingLoad = index;
			if (!s_inFrame && !s_loading)
				LoadPending();
		}

		static void LoadPending()
		{
			s_loading = true;
			try
			{
				while (s_pendingLoad >= 0)
				{
					s_active = s_pendingLoad;
					s_pendingLoad = -1;
					DestroyRoots(false);
					s_defer++;
					try
					{
						s_scenes[s_active].build();
					}
					finally
					{
						s_defer--;
					}
					for (int i = 0; i < MonoBehaviour.s_list.Count; i++)
						MonoBehaviour.Wake(MonoBehaviour.s_list[i]);
					Broadcast("OnLevelWasLoaded", s_active);
					FlushDestroys();
				}
			}
			finally
			{
				s_loading = false;
			}
		}

		static void Frame()
		{
			s_inFrame = true;
			try
			{
				s_frame++;
				// Time is virtual in this stub: frame n is at exactly n/30 s, and FixedUpdate runs
				// once per frame, where Unity's time follows the clock and FixedUpdate runs zero
				// or more times per frame at its own fixed step.
				s_time = s_frame / 30.0;
				Input.NextFrame();
				Starts();
				Send("FixedUpdate");
				FixedStepSimulation();
				Starts();
				Send("Update");
				for (int i = 0; i < s_invokes.Count; i++)
				{
					var inv = s_invokes[i];
					if (inv.owner.m_destroyed)
						s_invokes.RemoveAt(i--);
					else if (s_frame > inv.frame && s_time >= inv.due - 1e-6)
					{
						s_invokes.RemoveAt(i--);
						inv.owner.Call(inv.method);
					}
				}
				Resume(1);
				AnimateSimulation(FrameTime);
				Starts();
				Send("LateUpdate");
				Resume(2);
				FlushDestroys();
				s_coroutines.RemoveAll(c => c.m_done);
				MonoBehaviour.s_list.RemoveAll(b => b.m_destroyed);
				Object.s_all.RemoveAll(o => o.m_destroyed);
			}
			finally
			{
				s_inFrame = false;
			}
			// An async load always finishes after the first frame following the one that started
			// it, however big the scene; Unity's takes as many frames as loading needs.
			foreach (var op in s_asyncLoads.ToArray())
				if (op.m_frame < s_frame)
				{
					s_asyncLoads.Remove(op);
					RequestLoad(op.m_scene);
					op.isDone = true;
					op.progress = 1f;
				}
			if (s_pendingLoad >= 0)
				LoadPending();
		}

		/// <summary>Pending Starts: Unity runs them on the frame a script is enabled, before its first FixedUpdate, Update or LateUpdate.</summary>
		static void Starts()
		{
			var starts = MonoBehaviour.s_starts;
			for (int i = 0; i < starts.Count; i++)
			{
				var b = starts[i];
				b.m_queued = false;
				if (!b.m_destroyed && !b.m_started && b.m_on && !b.m_dying && !b.m_go.m_dying)
				{
					b.m_started = true;
					b.Call("Start");
				}
			}
			starts.Clear();
		}

		static void Send(string message)
		{
			var list = MonoBehaviour.s_list;
			for (int i = 0, n = list.Count; i < n; i++)
				if (list[i].m_on && list[i].m_started && !list[i].m_destroyed)
					list[i].Call(message);
		}

		static void Resume(int phase)
		{
			for (int i = 0, n = s_coroutines.Count; i < n; i++)
			{
				var c = s_coroutines[i];
				if (!c.m_done && c.m_owner.m_destroyed)
					c.m_done = true;
				if (!c.m_done && c.Ready(phase))
					c.Step();
			}
		}

		static void FlushDestroys()
		{
			for (int i = 0; i < s_destroys.Count; i++)
				if (s_time >= s_destroys[i].due - 1e-6)
				{
					var obj = s_destroys[i].obj;
					s_destroys.RemoveAt(i--);
					obj.DestroyNow();
				}
		}
	}
}
