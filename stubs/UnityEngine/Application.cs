// Stand-in for the Unity engine's Application (Unity is not on this machine).
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		/// <summary>
		/// Set by the host (default ReachableViaLocalAreaNetwork).
		/// </summary>
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

		/// <summary>
		/// A folder under the system temp folder, created on first use.
		/// </summary>
		public static string temporaryCachePath
		{
			get { return Folder("cache"); }
		}

		/// <summary>
		/// A folder under the system temp folder, created on first use; it outlives the process.
		/// </summary>
		public static string persistentDataPath
		{
			get { return Folder("data"); }
		}

		/// <summary>
		/// Host reader: the URLs opened, in order (no browser here).
		/// </summary>
		public static List<string> OpenedURLs { get; } = new List<string>();

		public static void OpenURL(string url)
		{
			OpenedURLs.Add(url);
		}

		private static string Folder(string name)
		{
			string path = Path.Combine(Path.GetTempPath(), "game-stand-in", name);
			Directory.CreateDirectory(path);
			return path;
		}

		internal static void Reset()
		{
			internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			OpenedURLs.Clear();
		}
	}
}
