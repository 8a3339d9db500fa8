// Stand-in for the Unity engine's SystemInfo (Unity is not on this machine).
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public static class SystemInfo
	{
		private static string s_deviceUniqueIdentifier;

		/// <summary>
		/// Stable for this machine: a hash of its name.
		/// </summary>
		public static string deviceUniqueIdentifier
		{
			get
			{
				if (s_deviceUniqueIdentifier == null)
				{
					byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName));
					s_deviceUniqueIdentifier = Convert.ToHexString(hash).ToLowerInvariant();
				}
				return s_deviceUniqueIdentifier;
			}
		}
	}
}
