/*
 * Computes the application's version text once, during static initialization, from the entry
 * assembly, and falls back to the fixed placeholder whenever no entry assembly or version can be
 * read.
 */
using System.Reflection;

namespace MelriLor.Core
{
	public static class Parameters
	{
		public const string UnknownParamString = "Unknown";

		/// <summary>
		/// The entry assembly's informational version, else its assembly version.
		/// </summary>
		public static readonly string AppVersion = ReadAppVersion();

		private static string ReadAppVersion()
		{
			Assembly entry = Assembly.GetEntryAssembly();
			// GetEntryAssembly returns null when the process did not start from a managed entry
			// point, so the placeholder is returned at once.
			if (entry == null)
			{
				return UnknownParamString;
			}

			AssemblyInformationalVersionAttribute info = entry.GetCustomAttribute<AssemblyInformationalVersionAttribute>();
			// An informational version attribute that is present but empty falls through to the
			// numeric assembly version.
			if (info != null && !string.IsNullOrEmpty(info.InformationalVersion))
			{
				return info.InformationalVersion;
			}

			System.Version version = entry.GetName().Version;
			if (version != null)
			{
				return version.ToString();
			}
			return UnknownParamString;
		}
	}
}
