// Stand-in for UnityEngine.AndroidJavaObject/AndroidJavaClass (no Java VM here): calls go by reflection to
// the C# stand-in that JavaClasses registers for the Java class name.
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		internal readonly Type JavaType;
		internal readonly object Instance;
		private GCHandle _handle;

		public AndroidJavaObject(string className, params object[] args) : this(JavaClasses.Find(className), null)
		{
			Instance = JavaType == typeof(string) ? (args.Length > 0 ? args[0] : "") : JavaClasses.New(JavaType, args);
		}

		internal AndroidJavaObject(Type type, object instance)
		{
			JavaType = type;
			Instance = instance;
		}

		public void Call(string methodName, params object[] args) { JavaClasses.Invoke(JavaType, Instance, methodName, args); }
		public T Call<T>(string methodName, params object[] args) { return JavaClasses.Wrap<T>(JavaClasses.Invoke(JavaType, Instance, methodName, args)); }
		public void CallStatic(string methodName, params object[] args) { JavaClasses.Invoke(JavaType, null, methodName, args); }
		public T CallStatic<T>(string methodName, params object[] args) { return JavaClasses.Wrap<T>(JavaClasses.Invoke(JavaType, null, methodName, args)); }

		public T GetStatic<T>(string fieldName)
		{
			// Static Java fields are looked up here as static C# properties only, so a C# field of
			// that name gives NoSuchFieldError.
			var property = JavaType.GetProperty(fieldName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
			if (property == null)
				throw new Exception("java.lang.NoSuchFieldError: " + fieldName);
			return JavaClasses.Wrap<T>(property.GetValue(null));
		}

		public IntPtr GetRawObject()
		{
			// The raw pointer is a GCHandle to the C# instance, readable only through
			// JavaClasses.Target, not a JNI reference as in Unity.
			if (!_handle.IsAllocated)
				_handle = GCHandle.Alloc(Instance);
			return GCHandle.ToIntPtr(_handle);
		}

		public IntPtr GetRawClass()
		{
			return JavaClasses.Handle(JavaType);
		}

		public void Dispose()
		{
			if (_handle.IsAllocated)
				_handle.Free();
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(JavaClasses.Find(className), null)
		{
		}
	}

	public class AndroidJavaProxy
	{
		internal readonly string JavaInterface;

		public AndroidJavaProxy(string javaInterface)
		{
			JavaInterface = javaInterface;
		}

		public virtual AndroidJavaObject Invoke(string methodName, object[] args)
		{
			var method = GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
				.FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
			if (method == null)
				throw new Exception("No such proxy method: " + JavaInterface + "." + methodName);
			return JavaClasses.Wrap<AndroidJavaObject>(method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null));
		}
	}

	public struct jvalue
	{
		public IntPtr l;
	}

	public static class AndroidJNIHelper
	{
		public static IntPtr GetMethodID(IntPtr javaClass, string methodName, string signature)
		{
			// Class and signature are ignored; the ID is a handle to the method name alone.
			return JavaClasses.Handle(methodName);
		}

		public static jvalue[] CreateJNIArgArray(object[] args)
		{
			return args.Select(a => new jvalue { l = a is AndroidJavaObject ? ((AndroidJavaObject)a).GetRawObject() : JavaClasses.Handle(a) }).ToArray();
		}
	}

	public static class AndroidJNI
	{
		public static IntPtr CallObjectMethod(IntPtr obj, IntPtr methodID, jvalue[] args)
		{
			object target = JavaClasses.Target(obj);
			object result = JavaClasses.Invoke(target.GetType(), target, (string)JavaClasses.Target(methodID), args.Select(a => JavaClasses.Target(a.l)).ToArray());
			return JavaClasses.Handle(result);
		}
	}
}
