// Stand-in for the Java side of the Android bridge (no Java VM here): the registry of Java class names to
// the small C# stand-ins below, reflection dispatch, and handles for raw JNI pointers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using JavaStandIns;

namespace UnityEngine
{
	internal static class JavaClasses
	{
		private static readonly Dictionary<string, Type> Registry = new Dictionary<string, Type>
		{
			{ "java.util.HashMap", typeof(JavaHashMap) },
			{ "java.lang.String", typeof(string) },
			{ "java.util.Locale", typeof(JavaLocale) },
			{ "com.unity3d.player.UnityPlayer", typeof(UnityPlayer) },
			{ "com.huawei.android.hms.agent.HMSAgent", typeof(HMSAgent) },
			{ "com.draritec.unityhuaweipay.HMSPayActivity", typeof(HMSPayActivity) },
			{ NotificationPlugin.ClassName, typeof(NotificationPlugin) },
		};

		internal static Type Find(string className)
		{
			Type type;
			if (!Registry.TryGetValue(className, out type))
				throw new Exception("java.lang.ClassNotFoundException: " + className);
			return type;
		}

		internal static object New(Type type, object[] args)
		{
			return Activator.CreateInstance(type, Unwrap(args));
		}

		internal static object Invoke(Type type, object instance, string name, object[] args)
		{
			var flags = BindingFlags.Public | (instance == null ? BindingFlags.Static : BindingFlags.Instance);
			// Overloads are matched by name and argument count only, and the first match wins,
			// where Java would also match argument types.
			var method = type.GetMethods(flags).FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
			if (method == null)
				throw new Exception("java.lang.NoSuchMethodError: " + type.Name + "." + name);
			return method.Invoke(instance, BindingFlags.DoNotWrapExceptions, null, Unwrap(args), null);
		}

		internal static T Wrap<T>(object value)
		{
			if (value == null)
				return default(T);
			if (typeof(T) == typeof(AndroidJavaObject) && !(value is AndroidJavaObject))
				return (T)(object)new AndroidJavaObject(value.GetType(), value);
			return (T)value;
		}

		private static object[] Unwrap(object[] args)
		{
			return args.Select(a => a is AndroidJavaObject ? ((AndroidJavaObject)a).Instance : a).ToArray();
		}

		internal static IntPtr Handle(object value)
		{
			return value == null ? IntPtr.Zero : GCHandle.ToIntPtr(GCHandle.Alloc(value));
		}

		internal static object Target(IntPtr handle)
		{
			return handle == IntPtr.Zero ? null : GCHandle.FromIntPtr(handle).Target;
		}
	}
}

namespace JavaStandIns
{
	using UnityEngine;

	internal class JavaHashMap : Dictionary<object, object>
	{
		/// <summary>
		/// Unlike java.util.HashMap, a null key throws here, since the map is a Dictionary.
		/// </summary>
		public object put(object key, object value)
		{
			object old;
			TryGetValue(key, out old);
			this[key] = value;
			return old;
		}
	}

	internal class JavaLocale
	{
		private readonly string[] _parts = CultureInfo.CurrentCulture.Name.Split('-');

		public static JavaLocale getDefault() { return new JavaLocale(); }
		public string getLanguage() { return _parts[0]; }
		/// <summary>
		/// The country is the last part of the .NET culture name unless that part has four letters;
		/// for example, zh-Hans-CN gives CN and a neutral name such as en gives no country.
		/// </summary>
		public string getCountry() { return _parts.Length > 1 && _parts[_parts.Length - 1].Length != 4 ? _parts[_parts.Length - 1].ToUpperInvariant() : ""; }
	}

	internal class UnityPlayer
	{
		/// <summary>
		/// Each read gives a new Activity object rather than one shared running activity.
		/// </summary>
		public static Activity currentActivity { get { return new Activity(); } }
	}

	internal class Activity
	{
		public string getPackageName() { return Application.bundleIdentifier; }
	}

	// HMS update agent: connects at once (result 0) and finds no update.
	internal class HMSAgent
	{
		public static bool init(object activity) { return true; }
		public static void connect(object activity, AndroidJavaProxy handler) { handler.Invoke("onConnect", new object[] { 0 }); }
		public static void checkUpdate(object activity) { Debug.Log("[HMSAgent stand-in] checkUpdate: no update"); }
	}

	// Billing stand-in for the HMS pay activity: answers unpaid (pay cancelled, check not purchased).
	// Only a test may set AnswerPaid; nothing in src or example/ does.
	internal static class HMSPayActivity
	{
		public static bool AnswerPaid;
		private const int PayCancelled = 30000;

		public static void startPurchase(object productInfo, AndroidJavaProxy payListener, AndroidJavaProxy closedListener)
		{
			string id = ProductId(productInfo);
			Debug.Log("[HMSPayActivity stand-in] startPurchase " + id + (AnswerPaid ? ": paid" : ": unpaid"));
			if (AnswerPaid)
				payListener.Invoke("OnPaySucceeds", new object[] { id });
			else
				payListener.Invoke("OnPayFailed", new object[] { PayCancelled });
			closedListener.Invoke("OnPayActivityClosed", new object[0]);
		}

		public static void checkPurchase(object productInfo, AndroidJavaProxy listener)
		{
			listener.Invoke("OnCheckSucceeds", new object[] { ProductId(productInfo), AnswerPaid });
		}

		private static string ProductId(object productInfo)
		{
			object id;
			((JavaHashMap)productInfo).TryGetValue("Id", out id);
			return (string)id;
		}
	}

	// Local notification plug-in: keeps the scheduled notifications by id and logs them.
	internal static class NotificationPlugin
	{
		internal const string ClassName = "com.plugins.notification.NotificationPlugin";
		internal static readonly Dictionary<int, (long TriggerAtMillis, string Title, string Message)> Scheduled =
			new Dictionary<int, (long, string, string)>();

		public static void init() { Debug.Log("[NotificationPlugin stand-in] init"); }

		public static void schedule(int id, long triggerAtMillis, string title, string message)
		{
			Scheduled[id] = (triggerAtMillis, title, message);
			Debug.Log("[NotificationPlugin stand-in] scheduled #" + id + " at " +
				DateTimeOffset.FromUnixTimeMilliseconds(triggerAtMillis).ToLocalTime().ToString("yyyy-MM-dd HH:mm") + ": " + message);
		}

		public static void cancel(int id)
		{
			Scheduled.Remove(id);
			Debug.Log("[NotificationPlugin stand-in] cancelled #" + id);
		}

		public static void cancelAll()
		{
			Scheduled.Clear();
			Debug.Log("[NotificationPlugin stand-in] cancelled all");
		}
	}
}
