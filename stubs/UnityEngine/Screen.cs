// Stand-in for UnityEngine.Screen and UnityEngine.SystemInfo (Unity engine is not available here): the screen
// is 1280x720 unless the host sets it; system info comes from this machine.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	public static class Screen
	{
		internal static int Width = 1280, Height = 720;

		public static int width
		{
			get { return Width; }
		}

		public static int height
		{
			get { return Height; }
		}
	}

	public static class SystemInfo
	{
		private const string DmiProductName = "/sys/devices/virtual/dmi/id/product_name";

		public static string operatingSystem
		{
			get { return RuntimeInformation.OSDescription; }
		}

		public static string deviceModel
		{
			get { return File.Exists(DmiProductName) ? File.ReadAllText(DmiProductName).Trim() : Environment.MachineName; }
		}
	}
}
