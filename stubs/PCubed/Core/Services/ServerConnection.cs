// Stand-in for the PCubed client's ServerConnection (the PCubed server is not on this machine).
namespace MelriLor.Core.Services
{
	public class ServerConnection
	{
		/// <summary>
		/// True once a login has connected to the server.
		/// </summary>
		public bool IsReady { get; internal set; }
	}
}
