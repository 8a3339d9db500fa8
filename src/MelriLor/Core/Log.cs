using UnityEngine;

namespace MelriLor.Core
{
	/// <summary>
	/// Every level goes to UnityEngine.Debug.Log; the level is the prefix of the line.
	/// </summary>
	public static class Log
	{
		public static void Debug(string message)
		{
			Write("Debug", message, null);
		}

		public static void Warning(string message, Object context = null)
		{
			Write("Warning", message, context);
		}

		public static void Error(string message, Object context = null)
		{
			Write("Error", message, context);
		}

		private static void Write(string level, string message, Object context)
		{
			string line = "[" + level + "] " + message;
			if (context != null)
			{
				line += " (" + context.name + ")";
			}
			UnityEngine.Debug.Log(line);
		}
	}
}
