// Stand-in for the PCubed client's UserService, logging in against the in-memory PCubedServer
// (the PCubed server is not on this machine). Calls answer at once.
using System;
using System.Collections.Generic;
using Facebook.Unity;
using MelriLor.Core.Services;

namespace MelriLor.PCubed.Services
{
	public class UserService
	{
		private readonly PCubedServer m_server;
		private readonly ServerConnection m_connection;

		internal UserService(PCubedServer server, ServerConnection connection)
		{
			m_server = server;
			m_connection = connection;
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
		/// Logs in the user of that device, created on its first login.
		/// </summary>
		public void LoginWithDevice(string deviceId, Action<bool> onComplete)
		{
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
		/// Links the Facebook account of the token to the current user (with nobody logged in: logs
		/// in the user of that account, created if none holds it). Fails for a token Facebook did
		/// not issue.
		/// </summary>
		public void LoginWithFacebook(string accessToken, Action<bool> onComplete)
		{
			string facebookId = FacebookSignIn.Verify(accessToken);
			if (facebookId == null)
			{
				if (onComplete != null)
				{
					onComplete(false);
				}
				return;
			}

			User user = CurrentUser ?? m_server.FindUser("facebook", facebookId) ?? m_server.AddUser();
			m_server.Link(user, "facebook", facebookId);

			LogIn(user);
			if (onComplete != null)
			{
				onComplete(true);
			}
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
