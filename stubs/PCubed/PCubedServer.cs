// Stand-in for the PCubed game server: users, their linked accounts, friendships, public states
// and push registrations, in memory (the real server is not on this machine).
using System;
using System.Collections.Generic;

namespace MelriLor.PCubed
{
	public class PCubedServer
	{
		/// <summary>
		/// A user's friends list holds at most this many.
		/// </summary>
		private const int MaxFriendsReturned = 5;

		private readonly List<User> m_users = new List<User>();
		private readonly Dictionary<long, List<User>> m_friends = new Dictionary<long, List<User>>();
		private readonly Dictionary<long, string> m_states = new Dictionary<long, string>();

		/// <summary>
		/// The device tokens registered for push notifications, in order.
		/// </summary>
		public List<string> PushRegistrations { get; } = new List<string>();

		/// <summary>
		/// Host setting: logins from an older app version (or one that is not a version) are
		/// refused with a forced upgrade; null lets every version in.
		/// </summary>
		public Version MinimumAppVersion { get; set; }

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
			List<User> friends = m_friends[user.PCubedID];
			return friends.GetRange(0, Math.Min(friends.Count, MaxFriendsReturned));
		}

		/// <summary>
		/// The version is read up to a '+' or '-' suffix, e.g. "1.2.0+build5" as 1.2.0.
		/// </summary>
		internal bool RequiresUpgrade(string appVersion)
		{
			Version version;
			return MinimumAppVersion != null && (!Version.TryParse(appVersion.Split('+', '-')[0], out version) || version < MinimumAppVersion);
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
