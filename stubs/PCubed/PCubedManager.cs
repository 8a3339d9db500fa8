// Stand-in for the PCubed client's PCubedManager, wired to an in-memory PCubedServer
// (the PCubed server and client library are not on this machine).
using MelriLor.Core;
using MelriLor.Core.Services;
using MelriLor.PCubed.AppIntegration;
using MelriLor.PCubed.Services;

namespace MelriLor.PCubed
{
	public class PCubedManager
	{
		private readonly ServiceManager m_services = new ServiceManager();

		/// <summary>
		/// Creates a fresh server, connection and services and makes them CoreObjectManager's. The
		/// handler gives the texts of the dialog shown when the server asks for an upgrade.
		/// </summary>
		public PCubedManager(ForceUpgradeHandler forceUpgradeHandler)
		{
			Server = new PCubedServer();
			ServerConnection connection = new ServerConnection();
			UserService users = new UserService(Server, connection, forceUpgradeHandler);
			m_services.Add(users);
			m_services.Add(new PublicUserStateService(Server, connection, users));
			m_services.Add(new PushNotificationService(Server, users));

			CoreObjectManager.ServerConnection = connection;
			CoreObjectManager.ServiceManager = m_services;
		}

		/// <summary>
		/// The in-memory backend; the host seeds its users, friendships and states.
		/// </summary>
		public PCubedServer Server { get; }

		public T GetService<T>() where T : class
		{
			return m_services.GetService<T>();
		}
	}
}
