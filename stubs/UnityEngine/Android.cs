// Stand-in for the Unity engine API: AndroidJavaClass/AndroidJavaObject calling the C# class named like the Java class.
using System;
using System.Globalization;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		internal Type type;

		internal object instance;

		internal AndroidJavaObject()
		{
		}

		/// <summary>
		/// Searches every loaded assembly for a C# type of that full name, where Unity loads a Java
		/// class; a miss throws System.Exception here, not Unity's AndroidJavaException.
		/// </summary>
		internal static Type FindClass(string className)
		{
			foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = asm.GetType(className);
				if (t != null)
				{
					return t;
				}
			}
			throw new Exception("java.lang.ClassNotFoundException: " + className);
		}

		public T Call<T>(string methodName, params object[] args)
		{
			return Result<T>(Invoke(instance, methodName, args));
		}

		public void Call(string methodName, params object[] args)
		{
			Invoke(instance, methodName, args);
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			return Result<T>(Invoke(null, methodName, args));
		}

		private object Invoke(object target, string methodName, object[] args)
		{
			args = Unwrap(args);
			BindingFlags flags = BindingFlags.Public | (target == null ? BindingFlags.Static : BindingFlags.Instance);
			// Takes the first public method whose name and argument count match, not a Java method
			// chosen by its JNI signature.
			foreach (MethodInfo m in type.GetMethods(flags))
			{
				ParameterInfo[] ps = m.GetParameters();
				if (m.Name != methodName || ps.Length != args.Length)
				{
					continue;
				}
				object[] values = new object[args.Length];
				for (int i = 0; i < args.Length; i++)
				{
					Type p = ps[i].ParameterType;
					values[i] = args[i] == null || p.IsInstanceOfType(args[i]) ? args[i] : Convert.ChangeType(args[i], p, CultureInfo.InvariantCulture);
				}
				try
				{
					return m.Invoke(target, values);
				}
				catch (TargetInvocationException e)
				{
					ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				}
			}
			throw new Exception("java.lang.NoSuchMethodError: " + type.FullName + "." + methodName);
		}

		private static object[] Unwrap(object[] args)
		{
			args = args ?? new object[0];
			object[] plain = new object[args.Length];
			for (int i = 0; i < args.Length; i++)
			{
				plain[i] = args[i] is AndroidJavaObject ? ((AndroidJavaObject)args[i]).instance : args[i];
			}
			return plain;
		}

		private static T Result<T>(object result)
		{
			if (result == null)
			{
				return default(T);
			}
			if (result is T)
			{
				return (T)result;
			}
			if (typeof(AndroidJavaObject).IsAssignableFrom(typeof(T)))
			{
				return (T)(object)new AndroidJavaObject { type = result.GetType(), instance = result };
			}
			return (T)Convert.ChangeType(result, typeof(T), CultureInfo.InvariantCulture);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className)
		{
			type = FindClass(className);
		}
	}
}
