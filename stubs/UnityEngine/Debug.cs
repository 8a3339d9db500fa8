// Stand-in for the Unity engine's Debug (Unity is not on this machine).
using System;

namespace UnityEngine
{
	/// <summary>
	/// Writes to the console: messages to standard output, errors to standard error.
	/// </summary>
	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogError(object message)
		{
			Console.Error.WriteLine("Error: " + message);
		}
	}
}
