// Stand-in for the Unity engine's GUILayout (Unity is not on this machine).
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Nothing is drawn: labels are recorded for the host, and buttons answer the host's clicks.
	/// </summary>
	public static class GUILayout
	{
		private static readonly List<string> s_clicks = new List<string>();

		/// <summary>
		/// What the last OnGUI pass drew with Label.
		/// </summary>
		public static List<string> Labels { get; } = new List<string>();

		/// <summary>
		/// Host side: the next OnGUI pass's Button(label) returns true, once.
		/// </summary>
		public static void Click(string label)
		{
			s_clicks.Add(label);
		}

		/// <summary>
		/// Layout has no meaning without drawing.
		/// </summary>
		public static void BeginVertical()
		{
		}

		public static void EndVertical()
		{
		}

		public static bool Button(string text)
		{
			return s_clicks.Remove(text);
		}

		public static void Label(string text)
		{
			Labels.Add(text);
		}

		internal static void BeginPass()
		{
			Labels.Clear();
		}

		internal static void EndPass()
		{
			s_clicks.Clear();
		}

		internal static void Reset()
		{
			Labels.Clear();
			s_clicks.Clear();
		}
	}
}
