// Stand-in for the PCubed client's UserService, logging in against the in-memory PCubedServer
// (the PCubed server is not on this machine). Calls answer at once.
using System;
using System.Collections.Generic;
using Facebook.Unity;
using MelriLor.Core;
using MelriLor.Core.Services;
using MelriLor.PCubed.AppIntegration;

namespace MelriLor.PCubed.Services
{
	public class UserService
	{
		private readonly PCubedServer m_server;
		private readonly ServerConnection m_connection;
		private readonly ForceUpgradeHandler m_forceUpgradeHandler;

		internal UserService(PCubedServer server, ServerConnection connection, ForceUpgradeHandler forceUpgradeHandler)
		{
			m_server = server;
			m_connection = connection;
			m_forceUpgradeHandler = forceUpgradeHandler;
			CurrentUserFriends = new List<User>();
		}

		public event Action<List<User>> FriendsUpdated;

		public event Action<User> LoginChanged;

		/// <summary>
		/// Null until a login.
		/// </summary>
		public User CurrentUser { get; private set; }

		/// <summary>
		/// A List&lt;User&gt; (callers cast it): the current user's friends on the server.
		/// </summary>
		public IList<User> CurrentUserFriends { get; private set; }

		/// <summary>
		/// The forced-upgrade dialog shown for the last login the server refused; null until then.
		/// </summary>
		public ForceUpgradeDialog UpgradeDialog { get; private set; }

		/// <summary>
		/// Logs in the user of that device, created on its first login.
		/// </summary>
		public void LoginWithDevice(string deviceId, Action<bool> onComplete)
		{
			if (RefuseOutdated(onComplete))
			{
				return;
			}

			User user = m_server.FindUser("device", deviceId);
			if (user == null)
			{
				user = m_server.AddUser();
				m_server.Link(user, "device", deviceId);
			}

			LogIn(user);
			if (onComplete != null)
			{
				onComplete(true);
			}
		}

		/// <summary>
		/// Logs in the user who holds the Facebook account of the token; when none does, links the
		/// account to the current user (with nobody logged in: to a new user). Fails for a token
		/// Facebook did not issue.
		/// </summary>
		public void LoginWithFacebook(string accessToken, Action<bool> onComplete)
		{
			if (RefuseOutdated(onComplete))
			{
				return;
			}

			string facebookId = FacebookSignIn.Verify(accessToken);
			if (facebookId == null)
			{
				if (onComplete != null)
				{
					onComplete(false);
				}
				return;
			}

			User user = m_server.FindUser("facebook", facebookId) ?? CurrentUser ?? m_server.AddUser();
			m_server.Link(user, "facebook", facebookId);

			LogIn(user);
			if (onComplete != null)
			{
				onComplete(true);
			}
		}

		/// <summary>
		/// The server refuses this app's version: the client shows the forced-upgrade dialog and the
		/// login fails.
		/// </summary>
		private bool RefuseOutdated(Action<bool> onComplete)
		{
			if (!m_server.RequiresUpgrade(Parameters.AppVersion))
			{
				return false;
			}

			UpgradeDialog = new ForceUpgradeDialog(m_forceUpgradeHandler);
			if (onComplete != null)
			{
				onComplete(false);
			}
			return true;
		}

		private void LogIn(User user)
		{
			m_connection.IsReady = true;
			CurrentUser = user;
			List<User> friends = m_server.GetFriends(user);
			CurrentUserFriends = friends;

			if (LoginChanged != null)
			{
				LoginChanged(user);
			}
			if (FriendsUpdated != null)
			{
				FriendsUpdated(friends);
			}
		}
	}
}
