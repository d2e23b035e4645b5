// Stand-in for UnityEngine.MonoBehaviour (Unity engine is not available here): messages (Awake, OnEnable, Start,
// Update...) found by name through reflection as Unity does, coroutines, Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal static List<MonoBehaviour> s_list = new List<MonoBehaviour>();
		internal static List<MonoBehaviour> s_starts = new List<MonoBehaviour>();
		static readonly Dictionary<(Type, string, int), MethodInfo> s_methods = new Dictionary<(Type, string, int), MethodInfo>();
		internal bool m_awake, m_on, m_started, m_queued;

		public static void print(object message) => Debug.Log(message);

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!m_go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			var c = new Coroutine(this, routine);
			Host.s_coroutines.Add(c);
			c.Step();
			return c;
		}

		public void StopAllCoroutines() => Host.s_coroutines.ForEach(c => c.m_done |= c.m_owner == this);

		public void Invoke(string methodName, float time) => Host.s_invokes.Add(new Host.Invocation { owner = this, method = methodName, due = Host.s_time + time, frame = Host.s_frame });

		internal void EnabledChanged()
		{
			if (m_awake && !m_destroyed && m_go.activeInHierarchy)
				SetOn(enabled);
		}

		void SetOn(bool on)
		{
			if (m_on == on)
				return;
			m_on = on;
			if (!on)
				Call("OnDisable");
			else
			{
				Call("OnEnable");
				if (!m_started && !m_queued)
				{
					m_queued = true;
					s_starts.Add(this);
				}
			}
		}

		internal static void Wake(MonoBehaviour b)
		{
			if (b.m_destroyed || !b.m_go.activeInHierarchy)
				return;
			if (!b.m_awake)
			{
				b.m_awake = true;
				b.Call("Awake");
			}
			if (b.enabled && !b.m_destroyed && b.m_go.activeInHierarchy)
				b.SetOn(true);
		}

		internal static void ActiveChanged(GameObject go, bool was)
		{
			bool now = go.activeInHierarchy;
			if (was && !now)
				Deactivate(go);
			else if (!was && now && Host.s_defer == 0)
				Activate(go);
		}

		internal static void Activate(GameObject go)
		{
			foreach (var c in go.m_components.ToArray())
				if (c is MonoBehaviour b)
					Wake(b);
			foreach (var t in go.transform.m_children.ToArray())
				if (t.m_go.m_active)
					Activate(t.m_go);
		}

		internal static void Deactivate(GameObject go)
		{
			foreach (var c in go.m_components.ToArray())
				if (c is MonoBehaviour b)
				{
					b.SetOn(false);
					b.StopAllCoroutines();
				}
			foreach (var t in go.transform.m_children.ToArray())
				if (t.m_go.m_active)
					Deactivate(t.m_go);
		}

		internal void Destroying()
		{
			SetOn(false);
			StopAllCoroutines();
			if (m_awake)
				Call("OnDestroy");
		}

		internal static MethodInfo Method(Type type, string name, int args)
		{
			if (!s_methods.TryGetValue((type, name, args), out var m))
			{
				for (var t = type; m == null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != null; t = t.BaseType)
					foreach (var mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (mi.Name == name && mi.GetParameters().Length == args && !mi.IsGenericMethodDefinition)
						{
							m = mi;
							break;
						}
				s_methods[(type, name, args)] = m;
			}
			return m;
		}

		/// <summary>Calls the message on this object (a one-parameter form too when withArg); false if it has none.
		/// Exceptions are logged, as Unity does.</summary>
		internal bool Call(string name, object arg = null, bool withArg = false) => Call(this, name, arg, withArg);

		internal static bool Call(object target, string name, object arg, bool withArg)
		{
			var m = withArg ? Method(target.GetType(), name, 1) : null;
			var p = m?.GetParameters()[0].ParameterType;
			if (p != null && (arg == null ? p.IsValueType : !p.IsInstanceOfType(arg)) && Method(target.GetType(), name, 0) != null)
				m = null;
			m = m ?? Method(target.GetType(), name, 0);
			if (m == null)
				return false;
			try
			{
				var args = m.GetParameters().Length == 0 ? null : new[] { arg ?? (p.IsValueType ? Activator.CreateInstance(p) : null) };
				// Only Start is run as a coroutine when it returns IEnumerator. Any other message
				// that returns one is called, but its iterator is dropped, so its body never runs.
				// Unity also runs collision and trigger messages written as coroutines.
				if (m.Invoke(target, args) is IEnumerator e && name == "Start")
					((MonoBehaviour)target).StartCoroutine(e);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
			return true;
		}
	}
}
