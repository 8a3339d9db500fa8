// Stand-in for the PCubed client's CoreObjectManager: the current connection and services
// (the PCubed server and client library are not on this machine).
using MelriLor.Core.Services;

namespace MelriLor.Core
{
	public static class CoreObjectManager
	{
		/// <summary>
		/// The newest PCubedManager's connection; null until one is created.
		/// </summary>
		public static ServerConnection ServerConnection { get; internal set; }

		/// <summary>
		/// The newest PCubedManager's services; null until one is created.
		/// </summary>
		public static ServiceManager ServiceManager { get; internal set; }
	}
}
