// Stand-in for the platform part of UnityEngine.Application, NetworkReachability and SystemLanguage (Unity
// engine is not available here): paths under the output folder and the user's home, the language from the
// current culture, reachability from the machine's network interfaces unless the host set it.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;

namespace UnityEngine
{
	public static partial class Application
	{
		internal static string PersistentDataPathOverride;
		internal static NetworkReachability? ReachabilityOverride;

		public static string persistentDataPath
		{
			get
			{
				return PersistentDataPathOverride ??
					Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game-standin", bundleIdentifier);
			}
		}

		public static string dataPath
		{
			get { return AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar); }
		}

		public static string streamingAssetsPath
		{
			get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); }
		}

		public static string version
		{
			get { return typeof(Application).Assembly.GetName().Version.ToString(3); }
		}

		public static string bundleIdentifier
		{
			// A fixed value in this stub, unlike Unity, which gives the identifier set for the
			// build; persistentDataPath uses it as its last folder.
			get { return "com.example.game"; }
		}

		public static bool isPlaying
		{
			// Always true in this stub, as there is no edit mode to report.
			get { return true; }
		}

		public static SystemLanguage systemLanguage
		{
			get
			{
				var culture = CultureInfo.CurrentCulture;
				while (!culture.IsNeutralCulture && culture.Parent != culture && !culture.Parent.Equals(CultureInfo.InvariantCulture))
					culture = culture.Parent;
				if (culture.Name == "zh-Hans" || culture.Name == "zh-Hant")
					return culture.Name == "zh-Hans" ? SystemLanguage.ChineseSimplified : SystemLanguage.ChineseTraditional;
				if (culture.TwoLetterISOLanguageName == "sr" || culture.TwoLetterISOLanguageName == "hr")
					return SystemLanguage.SerboCroatian;
				SystemLanguage language;
				return Enum.TryParse(culture.EnglishName.Split(' ')[0], out language) ? language : SystemLanguage.Unknown;
			}
		}

		public static NetworkReachability internetReachability
		{
			get
			{
				if (ReachabilityOverride.HasValue)
					return ReachabilityOverride.Value;
				var up = NetworkInterface.GetAllNetworkInterfaces().Where(n => n.OperationalStatus == OperationalStatus.Up &&
					n.NetworkInterfaceType != NetworkInterfaceType.Loopback && n.NetworkInterfaceType != NetworkInterfaceType.Tunnel).ToList();
				if (up.Count == 0)
					return NetworkReachability.NotReachable;
				return up.All(n => n.NetworkInterfaceType == NetworkInterfaceType.Ppp || n.NetworkInterfaceType == NetworkInterfaceType.Wwanpp || n.NetworkInterfaceType == NetworkInterfaceType.Wwanpp2)
					? NetworkReachability.ReachableViaCarrierDataNetwork : NetworkReachability.ReachableViaLocalAreaNetwork;
			}
		}

		// As in Unity, quitting sends OnApplicationQuit (once).
		public static void Quit()
		{
			if (!Host.QuitRequested)
				Host.Quit();
		}

		public static void OpenURL(string url)
		{
			// Only logs the address in this stub; Unity hands it to the system to open.
			Debug.Log("Application.OpenURL: " + url);
		}
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
		Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
		Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
		Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
	}
}
