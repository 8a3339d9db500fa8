// Stand-in for the PCubed game server: users, their linked accounts, friendships, public states
// and push registrations, in memory (the real server is not on this machine).
using System.Collections.Generic;

namespace MelriLor.PCubed
{
	public class PCubedServer
	{
		private readonly List<User> m_users = new List<User>();
		private readonly Dictionary<long, List<User>> m_friends = new Dictionary<long, List<User>>();
		private readonly Dictionary<long, string> m_states = new Dictionary<long, string>();

		/// <summary>
		/// The device tokens registered for push notifications, in order.
		/// </summary>
		public List<string> PushRegistrations { get; } = new List<string>();

		/// <summary>
		/// A new user (ids count from 1), linked to that Facebook id when one is given.
		/// </summary>
		public User AddUser(string facebookId = null)
		{
			User user = new User(m_users.Count + 1);
			m_users.Add(user);
			m_friends[user.PCubedID] = new List<User>();
			if (facebookId != null)
			{
				Link(user, "facebook", facebookId);
			}
			return user;
		}

		public void AddFriendship(User a, User b)
		{
			if (!m_friends[a.PCubedID].Contains(b))
			{
				m_friends[a.PCubedID].Add(b);
			}
			if (!m_friends[b.PCubedID].Contains(a))
			{
				m_friends[b.PCubedID].Add(a);
			}
		}

		public void SetState(User user, string json)
		{
			m_states[user.PCubedID] = json;
		}

		internal string GetState(long userId)
		{
			string state;
			m_states.TryGetValue(userId, out state);
			return state;
		}

		internal List<User> GetFriends(User user)
		{
			return new List<User>(m_friends[user.PCubedID]);
		}

		/// <summary>
		/// The user linked to that account, or null.
		/// </summary>
		internal User FindUser(string type, string id)
		{
			return m_users.Find(user => user.AllAuthServices.Exists(service => service.Type == type && service.ID == id));
		}

		internal void Link(User user, string type, string id)
		{
			if (!user.AllAuthServices.Exists(service => service.Type == type && service.ID == id))
			{
				user.AllAuthServices.Add(new UserAuthService(type, id));
			}
		}
	}
}
