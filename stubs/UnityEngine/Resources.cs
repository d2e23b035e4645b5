// Stand-in for UnityEngine.Resources and UnityEngine.TextAsset (Unity engine is not available here): a text
// asset is the file Resources/<path>.<ext> in the output folder; other assets come from Host.RegisterAsset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public static class Resources
	{
		private static readonly string[] TextExtensions = { ".txt", ".json", ".csv", ".xml", ".bytes", ".html" };

		internal static readonly Dictionary<string, Object> Assets = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
		private static readonly Dictionary<string, TextAsset> TextAssets = new Dictionary<string, TextAsset>(StringComparer.OrdinalIgnoreCase);

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		// A prefab asked for by one of its component types gives that component, as in Unity.
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object asset;
			if (Assets.TryGetValue(path, out asset) && asset != null)
			{
				if (systemTypeInstance.IsInstanceOfType(asset))
					return asset;
				var go = asset as GameObject;
				if (go != null && typeof(Component).IsAssignableFrom(systemTypeInstance))
					return go.GetComponent(systemTypeInstance);
				return null;
			}
			if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
				return null;
			TextAsset text;
			if (!TextAssets.TryGetValue(path, out text))
			{
				var file = TextExtensions.Select(e => Path.Combine(AppContext.BaseDirectory, "Resources", path + e)).FirstOrDefault(File.Exists);
				if (file == null)
					return null;
				text = new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
				TextAssets[path] = text;
			}
			return text;
		}

		// Every object of the type, inactive ones, templates and registered assets included; the array has
		// the asked element type, so `as T[]` works as in Unity.
		public static Object[] FindObjectsOfTypeAll(Type type)
		{
			var found = Object.AllObjects().Concat(Assets.Values).Where(o => o != null && type.IsInstanceOfType(o)).Distinct().ToArray();
			var result = (Object[])Array.CreateInstance(type, found.Length);
			Array.Copy(found, result, found.Length);
			return result;
		}

		internal static void Clear()
		{
			Assets.Clear();
			TextAssets.Clear();
		}
	}

	public class TextAsset : Object
	{
		private readonly byte[] _bytes;

		internal TextAsset(byte[] bytes)
		{
			_bytes = bytes;
		}

		public string text
		{
			get { return new StreamReader(new MemoryStream(_bytes), Encoding.UTF8).ReadToEnd(); }
		}

		public byte[] bytes
		{
			get { return _bytes; }
		}
	}
}
