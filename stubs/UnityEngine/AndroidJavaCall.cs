// Part of the stand-in for the Unity engine (Unity is not on this machine): one call that the
// game made to Android through AndroidJavaObject, kept for the host to read.
namespace UnityEngine
{
	public sealed class AndroidJavaCall
	{
		internal AndroidJavaCall(string className, string method, object[] args)
		{
			ClassName = className;
			Method = method;
			Args = args;
		}

		public string ClassName { get; }

		/// <summary>
		/// "&lt;init&gt;" for a constructor.
		/// </summary>
		public string Method { get; }

		public object[] Args { get; }
	}
}
