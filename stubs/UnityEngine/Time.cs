// Stand-in for UnityEngine.Time (Unity engine is not available here): virtual time; every host frame lasts 1/30 s.
namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime => Host.FrameTime;
		public static float fixedDeltaTime => Host.FrameTime;
		public static float time => (float)Host.s_time;
	}
}
