// Stand-in for UnityEngine.Component and UnityEngine.Behaviour (Unity engine is not available here): a part of a
// GameObject; calls forward to the GameObject.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_go;

		public GameObject gameObject => m_go;
		public Transform transform => m_go?.transform;

		public string tag
		{
			get { return m_go.tag; }
			set { m_go.tag = value; }
		}

		public Component GetComponent(Type type) => m_go.GetComponent(type);
		public T GetComponent<T>() => m_go.GetComponent<T>();
		public Component GetComponent(string type) => m_go.GetComponent(type);
		public Component[] GetComponents(Type type) => m_go.GetComponents(type);
		public T[] GetComponents<T>() => m_go.GetComponents<T>();
		public Component GetComponentInChildren(Type t, bool includeInactive = false) => m_go.GetComponentInChildren(t, includeInactive);
		public T GetComponentInChildren<T>(bool includeInactive = false) => m_go.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_go.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T>() => m_go.GetComponentInParent<T>();
		public void SendMessage(string methodName) => m_go.SendMessage(methodName);
		public void SendMessage(string methodName, object value) => m_go.SendMessage(methodName, value);
		public void SendMessage(string methodName, SendMessageOptions options) => m_go.SendMessage(methodName, options);
		public void SendMessage(string methodName, object value, SendMessageOptions options) => m_go.SendMessage(methodName, value, options);
		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => m_go.SendMessageUpwards(methodName, value, options);

		internal override void DestroyNow()
		{
			// A Transform is silently kept in this stub, where Unity refuses to destroy it and
			// logs an error.
			if (m_destroyed || this is Transform)
				return;
			(this as MonoBehaviour)?.Destroying();
			m_go?.m_components.Remove(this);
			m_destroyed = true;
		}
	}

	public class Behaviour : Component
	{
		[SerializeField]
		bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value)
					return;
				m_Enabled = value;
				(this as MonoBehaviour)?.EnabledChanged();
			}
		}

		public bool isActiveAndEnabled => m_Enabled && m_go != null && m_go.activeInHierarchy;
	}
}
