// Stand-in only (no Unity counterpart): host API part 2 for the example and the tests: resource assets, input,
// reachability, screen size and the persistent data folder.
namespace UnityEngine
{
	public static partial class Host
	{
		public static void RegisterAsset(string path, Object asset)
		{
			Resources.Assets[path] = asset;
		}

		public static void TouchDown(Vector2 screenPoint)
		{
			Input.Press(screenPoint);
		}

		public static void TouchMove(Vector2 screenPoint)
		{
			Input.Move(screenPoint);
		}

		public static void TouchUp()
		{
			Input.Release();
		}

		public static void KeyDown(KeyCode key)
		{
			Input.PressKey(key);
		}

		public static void SetReachability(NetworkReachability r)
		{
			Application.ReachabilityOverride = r;
		}

		public static void SetScreen(int width, int height)
		{
			Screen.Width = width;
			Screen.Height = height;
		}

		// The PlayerPrefs file lives there, so prefs are read again from the new folder.
		public static void SetPersistentDataPath(string path)
		{
			Application.PersistentDataPathOverride = path;
			PlayerPrefs.Unload();
		}

		static partial void ResetServices()
		{
			PlayerPrefs.Unload();
			Resources.Clear();
			Input.Clear();
			Application.ReachabilityOverride = null;
			SetScreen(1280, 720);
		}
	}
}
