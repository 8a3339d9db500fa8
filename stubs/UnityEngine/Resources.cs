// Stand-in for the Unity engine's Resources (Unity is not on this machine).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// Loads what the host registered under a path, else a text file Resources/&lt;path&gt;.*
	/// beside the running program as a TextAsset.
	/// </summary>
	public static class Resources
	{
		private static readonly Dictionary<string, Object> s_assets = new Dictionary<string, Object>();

		/// <summary>
		/// Host side: registers a prefab or asset under its resource path.
		/// </summary>
		public static void Add(string path, Object asset)
		{
			s_assets[path] = asset;
		}

		public static Object Load(string path)
		{
			return Load<Object>(path);
		}

		public static T Load<T>(string path) where T : Object
		{
			Object asset;
			if (s_assets.TryGetValue(path, out asset))
			{
				return asset as T;
			}
			if (!typeof(T).IsAssignableFrom(typeof(TextAsset)))
			{
				return null;
			}
			string fullPath = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			string folder = Path.GetDirectoryName(fullPath);
			string fileName = Path.GetFileName(fullPath);
			if (!Directory.Exists(folder))
			{
				return null;
			}
			string[] files = Directory.GetFiles(folder, fileName + ".*");
			if (files.Length == 0)
			{
				return null;
			}
			Array.Sort(files, StringComparer.Ordinal);
			TextAsset text = new TextAsset(File.ReadAllText(files[0]));
			text.name = fileName;
			return text as T;
		}

		internal static void Reset()
		{
			s_assets.Clear();
		}
	}
}
