// Stand-in for UnityEngine.SceneManagement and the scene part of UnityEngine.Application (Unity engine is not
// available here): scenes are the host's registered builders; the build index is the registration order.
using UnityEngine.SceneManagement;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
		public int buildIndex { get; internal set; }
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene() => new Scene { name = Host.s_active < 0 ? "" : Host.s_scenes[Host.s_active].name, buildIndex = Host.s_active };

		public static void LoadScene(int sceneBuildIndex) => Host.RequestLoad(sceneBuildIndex);

		public static void LoadScene(string sceneName) => Host.RequestLoad(Host.SceneIndex(sceneName));
	}
}

namespace UnityEngine
{
	public static partial class Application
	{
		public static void LoadLevel(string name) => SceneManager.LoadScene(name);

		public static AsyncOperation LoadLevelAsync(string levelName)
		{
			int index = Host.SceneIndex(levelName);
			if (index < 0)
				return null;
			var op = new AsyncOperation { m_scene = index, m_frame = Host.s_frame };
			Host.s_asyncLoads.Add(op);
			return op;
		}
	}
}
