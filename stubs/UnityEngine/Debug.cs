// Stand-in for UnityEngine.Debug (Unity engine is not available here): log lines go to standard output,
// warnings and errors with a prefix; drawing draws nothing.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static bool isDebugBuild
		{
			get { return false; }
		}

		public static void Log(object message)
		{
			Console.WriteLine(message ?? "Null");
		}

		public static void LogWarning(object message)
		{
			Console.WriteLine("Warning: " + (message ?? "Null"));
		}

		public static void LogError(object message)
		{
			Console.WriteLine("Error: " + (message ?? "Null"));
		}

		public static void LogError(object message, Object context)
		{
			LogError(message);
		}

		public static void LogException(Exception exception)
		{
			Console.WriteLine("Exception: " + exception);
		}

		public static void DrawRay(Vector3 start, Vector3 dir, Color color)
		{
		}
	}
}
