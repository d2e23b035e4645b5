// Stand-in for UnityEngine.GameObject (Unity engine is not available here): components, activation (Awake and
// OnEnable/OnDisable as Unity sends them), Find over active objects, SendMessage by reflection.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_active = true, m_keep;
		readonly Transform m_transform;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			m_name = name;
			m_transform = (Transform)AddRaw(typeof(Transform));
		}

		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (var t in components)
				AddComponent(t);
		}

		public Transform transform => m_transform;
		public GameObject gameObject => this;
		/// <summary>
		/// Any int is kept in this stub; Unity accepts only layers 0 to 31 and logs an error
		/// otherwise.
		/// </summary>
		public int layer { get; set; }
		/// <summary>
		/// Any string is accepted in this stub, unlike Unity, which throws for a tag that is not
		/// defined.
		/// </summary>
		public string tag { get; set; } = "Untagged";

		public bool activeInHierarchy
		{
			get
			{
				for (var t = m_transform; t != null; t = t.m_parent)
					if (!t.m_go.m_active)
						return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (m_active == value || m_destroyed)
				return;
			bool was = activeInHierarchy;
			m_active = value;
			MonoBehaviour.ActiveChanged(this, was);
		}

		/// <summary>
		/// The name is compared whole, so a path with '/' only matches an object named with that
		/// exact string; Unity's Find also walks such a path through parents and children.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (var o in s_all)
				if (o is GameObject go && !go.m_destroyed && go.m_name == name && go.activeInHierarchy)
					return go;
			return null;
		}

		internal Component AddRaw(Type type)
		{
			var c = (Component)New(type);
			c.m_go = this;
			m_components.Add(c);
			if (c is MonoBehaviour b)
				MonoBehaviour.s_list.Add(b);
			return c;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var t in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
					if (t != null && GetComponent(t) == null)
						AddComponent(t);
			var c = AddRaw(componentType);
			FillDefaults(c);
			if (c is MonoBehaviour b && Host.s_defer == 0 && activeInHierarchy)
				MonoBehaviour.Wake(b);
			return c;
		}

		public Component GetComponent(Type type)
		{
			foreach (var c in m_components)
				if (type.IsInstanceOfType(c))
					return c;
			return null;
		}

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

		public Component GetComponent(string type) => m_components.Find(c => c.GetType().Name == type);

		public Component[] GetComponents(Type type) => Collect(type, false, true, false).ToArray();

		public T[] GetComponents<T>() => ToArray<T>(Collect(typeof(T), false, true, false));

		public Component GetComponentInChildren(Type type, bool includeInactive = false)
		{
			var list = Collect(type, true, includeInactive, true);
			return list.Count > 0 ? list[0] : null;
		}

		public T GetComponentInChildren<T>(bool includeInactive = false) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => ToArray<T>(Collect(typeof(T), true, includeInactive, false));

		public T GetComponentInParent<T>()
		{
			for (var t = m_transform; t != null; t = t.m_parent)
			{
				var c = t.m_go.activeInHierarchy ? t.m_go.GetComponent(typeof(T)) : null;
				if (c != null)
					return (T)(object)c;
			}
			return default;
		}

		List<Component> Collect(Type type, bool children, bool includeInactive, bool first, List<Component> into = null)
		{
			into = into ?? new List<Component>();
			if (includeInactive || activeInHierarchy)
				foreach (var c in m_components)
					if (type.IsInstanceOfType(c))
					{
						into.Add(c);
						if (first)
							return into;
					}
			if (children)
				foreach (var t in m_transform.m_children)
				{
					t.m_go.Collect(type, true, includeInactive, first, into);
					if (first && into.Count > 0)
						break;
				}
			return into;
		}

		static T[] ToArray<T>(List<Component> list)
		{
			var result = new T[list.Count];
			for (int i = 0; i < result.Length; i++)
				result[i] = (T)(object)list[i];
			return result;
		}

		public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Send(methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool found = false;
			for (var t = m_transform; t != null; t = t.m_parent)
				found |= t.m_go.Send(methodName, value);
			if (!found && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		bool Send(string methodName, object value)
		{
			bool found = false;
			if (activeInHierarchy)
				foreach (var c in m_components.ToArray())
					if (c is MonoBehaviour b && !b.m_destroyed)
						found |= b.Call(methodName, value, true);
			return found;
		}

		internal override void DestroyNow()
		{
			if (m_destroyed)
				return;
			if (activeInHierarchy)
				MonoBehaviour.Deactivate(this);
			var all = new List<Component>();
			Collect(typeof(Component), true, true, false, all);
			foreach (var c in all)
				if (c is MonoBehaviour b)
					b.Destroying();
			var p = m_transform.m_parent;
			if (p != null)
				p.m_children.Remove(m_transform);
			foreach (var c in all)
				c.m_go.m_destroyed = c.m_destroyed = true;
		}
	}
}
