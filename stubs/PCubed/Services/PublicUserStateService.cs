// Stand-in for the PCubed client's PublicUserStateService, reading and writing states on the
// in-memory PCubedServer (the PCubed server is not on this machine). Calls answer at once.
using System;
using System.Collections.Generic;
using MelriLor.Core.Services;

namespace MelriLor.PCubed.Services
{
	public class PublicUserStateService
	{
		private readonly PCubedServer m_server;
		private readonly ServerConnection m_connection;
		private readonly UserService m_users;

		internal PublicUserStateService(PCubedServer server, ServerConnection connection, UserService users)
		{
			m_server = server;
			m_connection = connection;
			m_users = users;
		}

		/// <summary>
		/// Stores the logged-in user's state; answers false when nobody is logged in.
		/// </summary>
		public void SetCurrentUserState(string json, Action<bool> onComplete)
		{
			User user = m_users.CurrentUser;
			if (user != null)
			{
				m_server.SetState(user, json);
			}

			if (onComplete != null)
			{
				onComplete(user != null);
			}
		}

		/// <summary>
		/// The stored states of those users that have one, in the order asked; false and null when
		/// not connected.
		/// </summary>
		public void FetchStates(List<long> ids, Action<bool, List<PublicUserState>> onComplete)
		{
			if (!m_connection.IsReady)
			{
				if (onComplete != null)
				{
					onComplete(false, null);
				}
				return;
			}

			List<PublicUserState> states = new List<PublicUserState>();
			foreach (long id in ids)
			{
				string state = m_server.GetState(id);
				if (state != null)
				{
					states.Add(new PublicUserState(id, state));
				}
			}

			if (onComplete != null)
			{
				onComplete(true, states);
			}
		}
	}
}
