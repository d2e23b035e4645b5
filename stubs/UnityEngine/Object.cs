// Stand-in for UnityEngine.Object (Unity engine is not available here): Unity's null semantics (a destroyed
// object == null), Instantiate (clone of the hierarchy with the serialized fields), Destroy, FindObjectsOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	[Flags]
	public enum HideFlags
	{
		None = 0,
		HideInHierarchy = 1,
		HideInInspector = 2,
		DontSaveInEditor = 4,
		NotEditable = 8,
		DontSaveInBuild = 16,
		DontUnloadUnusedAsset = 32,
		DontSave = 52,
		HideAndDontSave = 61
	}

	public class Object
	{
		internal static List<Object> s_all = new List<Object>();
		static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();
		internal bool m_destroyed, m_dying;
		internal string m_name;

		public Object()
		{
			s_all.Add(this);
		}

		public string name
		{
			get { var c = this as Component; return c != null && c.m_go != null ? c.m_go.m_name : m_name; }
			set { var c = this as Component; if (c != null && c.m_go != null) c.m_go.m_name = value; else m_name = value; }
		}

		public HideFlags hideFlags { get; set; }

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = (object)x == null || x.m_destroyed, yNull = (object)y == null || y.m_destroyed;
			return xNull || yNull ? xNull && yNull : ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) => !(x == y);

		public static implicit operator bool(Object exists) => exists != null;

		public override bool Equals(object other) => (other == null || other is Object) && this == (Object)other;

		public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

		public override string ToString() => name + " (" + GetType().FullName + ")";

		internal virtual void DestroyNow()
		{
			m_destroyed = true;
		}

		public static void Destroy(Object obj, float t = 0f)
		{
			if (obj == null)
				return;
			Host.s_destroys.Add((obj, Host.s_time + t));
			if (t <= 0f)
				obj.m_dying = true;
		}

		public static void DestroyImmediate(Object obj)
		{
			if (obj != null)
				obj.DestroyNow();
		}

		public static void DontDestroyOnLoad(Object target)
		{
			// Marks the root of the object's hierarchy; Unity applies DontDestroyOnLoad only to
			// root objects or their components, and warns for a child.
			var go = target as GameObject ?? (target as Component)?.m_go;
			if (go != null)
				go.transform.root.gameObject.m_keep = true;
		}

		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

		public static Object FindObjectOfType(Type type)
		{
			var all = FindAll(type, false);
			return all.Length > 0 ? all[0] : null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object => (T[])FindAll(typeof(T), false);

		public static Object[] FindObjectsOfType(Type type) => FindAll(type, false);

		/// <summary>Every live Object, inactive ones, templates and assets included (for Resources.FindObjectsOfTypeAll).</summary>
		internal static IEnumerable<Object> AllObjects()
		{
			foreach (var o in s_all.ToArray())
				if (!o.m_destroyed)
					yield return o;
		}

		/// <summary>Live objects of the type in creation order, as an array of that type.</summary>
		internal static Object[] FindAll(Type type, bool includeInactive)
		{
			var list = new List<Object>();
			foreach (var o in s_all)
			{
				if (o.m_destroyed || !type.IsInstanceOfType(o))
					continue;
				var go = o as GameObject ?? (o as Component)?.m_go;
				if (includeInactive || go == null && !(o is Component) || go != null && go.activeInHierarchy)
					list.Add(o);
			}
			var result = (Object[])Array.CreateInstance(type, list.Count);
			list.CopyTo(result);
			return result;
		}

		public static Object Instantiate(Object original) => Clone(original, null, false, null, default);
		public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, false, null, default);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent, false, null, default);
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Clone(original, parent, worldPositionStays, null, default);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, null, false, position, rotation);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Clone(original, parent, false, position, rotation);

		static Object Clone(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion rotation)
		{
			if (original == null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			var srcGo = original as GameObject ?? (original as Component)?.m_go;
			if (srcGo == null)
			{
				var copy = (Object)New(original.GetType());
				map[original] = copy;
				CopyFields(original, copy, map);
				copy.name = original.name + "(Clone)";
				(copy as ScriptableObject)?.Created();
				return copy;
			}
			var src = srcGo.transform;
			var t = CloneTree(src, map);
			foreach (var pair in map)
				if (pair.Key is Component)
					CopyFields(pair.Key, pair.Value, map);
			t.m_go.m_name = srcGo.m_name + "(Clone)";
			if (parent != null)
			{
				t.m_parent = parent;
				parent.m_children.Add(t);
			}
			if (position.HasValue)
			{
				t.position = position.Value;
				t.rotation = rotation;
			}
			else if (parent == null || worldStays)
			{
				t.position = src.position;
				t.rotation = src.rotation;
			}
			if (Host.s_defer == 0 && t.m_go.activeInHierarchy)
				MonoBehaviour.Activate(t.m_go);
			return map[original];
		}

		static Transform CloneTree(Transform src, Dictionary<Object, Object> map)
		{
			var sgo = src.m_go;
			var go = new GameObject(sgo.m_name) { m_active = sgo.m_active, layer = sgo.layer, tag = sgo.tag };
			map[sgo] = go;
			map[src] = go.transform;
			for (int i = 1; i < sgo.m_components.Count; i++)
				map[sgo.m_components[i]] = go.AddRaw(sgo.m_components[i].GetType());
			foreach (var child in src.m_children)
			{
				var c = CloneTree(child, map);
				c.m_parent = go.transform;
				go.transform.m_children.Add(c);
			}
			return go.transform;
		}

		internal static object New(Type t)
		{
			if (t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
				return Activator.CreateInstance(t, true);
			var o = RuntimeHelpers.GetUninitializedObject(t);
			if (o is Object uo)
				s_all.Add(uo);
			return o;
		}

		static FieldInfo[] Fields(Type type)
		{
			if (!s_fields.TryGetValue(type, out var result))
			{
				var list = new List<FieldInfo>();
				for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
					foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType))
							list.Add(f);
				s_fields[type] = result = list.ToArray();
			}
			return result;
		}

		static bool Serializable(Type t)
		{
			// Any struct counts as serializable here; Unity skips a field of a custom struct
			// unless the struct has [Serializable].
			if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
				return true;
			// Arrays of arrays, lists of lists and mixes of the two count as serializable here and
			// get copied; Unity's serializer skips such fields.
			if (t.IsArray)
				return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
			if (t.IsGenericType)
				return t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);
			return t.IsClass && !t.IsAbstract && t != typeof(object) && !typeof(Delegate).IsAssignableFrom(t) && t.IsSerializable;
		}

		/// <summary>Unity's serializer never leaves a serialized string, array, list or [Serializable] class null.</summary>
		internal static void FillDefaults(object o)
		{
			foreach (var f in Fields(o.GetType()))
			{
				var t = f.FieldType;
				if (!t.IsValueType && !typeof(Object).IsAssignableFrom(t) && f.GetValue(o) == null)
					f.SetValue(o, t == typeof(string) ? "" : t.IsArray ? Array.CreateInstance(t.GetElementType(), 0) : New(t));
			}
		}

		static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth = 0)
		{
			foreach (var f in Fields(src.GetType()))
				f.SetValue(dst, Copy(f.GetValue(src), map, depth));
		}

		static object Copy(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null || v is string)
				return v;
			if (v is Object o)
				return map.TryGetValue(o, out var n) ? n : o;
			var t = v.GetType();
			// Past a depth of 10, the value is shared with the original by reference; Unity stops
			// serializing nested classes at its depth limit of 10 rather than sharing them.
			if (t.IsPrimitive || t.IsEnum || depth > 10)
				return v;
			if (v is Array a)
			{
				var b = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
					b.SetValue(Copy(a.GetValue(i), map, depth + 1), i);
				return b;
			}
			if (v is IList l && t.IsGenericType)
			{
				var nl = (IList)Activator.CreateInstance(t);
				foreach (var e in l)
					nl.Add(Copy(e, map, depth + 1));
				return nl;
			}
			// Copies under the value's runtime type, so a derived instance held in a field of a
			// base type stays derived; Unity's serializer, without SerializeReference, rebuilds it
			// as the field's declared type.
			var copy = t.IsValueType ? RuntimeHelpers.GetObjectValue(v) : New(t);
			CopyFields(v, copy, map, depth + 1);
			return copy;
		}
	}
}
