// Stand-in for the Unity engine's AndroidJavaObject (Unity is not on this machine).
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// No device here: every constructor, call and static field read is recorded in
	/// <see cref="Calls"/>. A call or field of type AndroidJavaObject gives a new stand-in object
	/// named after the method or field; other results are the type's default.
	/// </summary>
	public class AndroidJavaObject
	{
		/// <summary>
		/// Host side: what was asked of Android, in order.
		/// </summary>
		public static List<AndroidJavaCall> Calls { get; } = new List<AndroidJavaCall>();

		private readonly string m_className;

		public AndroidJavaObject(string className, params object[] args) : this(className, args, true)
		{
		}

		internal AndroidJavaObject(string className, object[] args, bool construct)
		{
			m_className = className;
			if (construct)
			{
				Record("<init>", args);
			}
		}

		public void Call(string methodName, params object[] args)
		{
			Record(methodName, args);
		}

		public T Call<T>(string methodName, params object[] args)
		{
			Record(methodName, args);
			return Result<T>(methodName);
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			Record(methodName, args);
			return Result<T>(methodName);
		}

		public T GetStatic<T>(string fieldName)
		{
			Record(fieldName, new object[0]);
			return Result<T>(fieldName);
		}

		private void Record(string method, object[] args)
		{
			Calls.Add(new AndroidJavaCall(m_className, method, args));
		}

		private static T Result<T>(string name)
		{
			if (typeof(T) == typeof(AndroidJavaObject))
			{
				return (T)(object)new AndroidJavaObject(name, null, false);
			}
			return default(T);
		}
	}
}
