// Stand-in for UnityEngine.ScriptableObject (Unity engine is not available here): a data asset; CreateInstance
// sends Awake and OnEnable as Unity does.
using System;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

		public static ScriptableObject CreateInstance(Type type)
		{
			var so = (ScriptableObject)New(type);
			so.Created();
			return so;
		}

		internal void Created()
		{
			MonoBehaviour.Call(this, "Awake", null, false);
			MonoBehaviour.Call(this, "OnEnable", null, false);
		}
	}
}
