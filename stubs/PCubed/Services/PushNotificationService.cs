// Stand-in for the PCubed client's PushNotificationService, registering with the in-memory
// PCubedServer (the PCubed server is not on this machine). Calls answer at once.
using System;

namespace MelriLor.PCubed.Services
{
	public class PushNotificationService
	{
		private readonly PCubedServer m_server;
		private readonly UserService m_users;

		internal PushNotificationService(PCubedServer server, UserService users)
		{
			m_server = server;
			m_users = users;
		}

		/// <summary>
		/// Records the device token on the server; answers false when nobody is logged in.
		/// </summary>
		public void Register(string deviceToken, Action<bool> onComplete)
		{
			bool registered = m_users.CurrentUser != null;
			if (registered)
			{
				m_server.PushRegistrations.Add(deviceToken);
			}

			if (onComplete != null)
			{
				onComplete(registered);
			}
		}
	}
}
