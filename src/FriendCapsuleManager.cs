/*
 * Manages five friend capsule slots, each holding a friend ID and its next recharge moment, plus a
 * daily recharge hour and minute per slot. Setup loads the daily times from game data.
 * ToDictionary and FromDictionary save and restore the slot contents. GetNextRecharge turns a
 * slot's daily time into the next matching moment. Both arrays are indexed by slot, so they stay
 * parallel and sized by MaxNumFriends.
 */
using System;
using System.Collections.Generic;
using MelriLor.Social;
using UnityEngine;

public class FriendCapsuleManager : MonoBehaviour
{
	#region Nested classes
	public class RechargeTime
	{
		public RechargeTime()
		{
		}

		public int Hours { get; set; }
		public int Minutes { get; set; }
	}

	public class FriendCapsule
	{
		public FriendCapsule()
		{
			// A PCubedID of -1 marks an empty slot, and AddNewFriendCapsule fills the first one it
			// finds.
			PCubedID = -1;
		}

		public long PCubedID { get; set; }
		public DateTime NextRecharge { get; set; }
	}
	#endregion

	private static FriendCapsuleManager s_instance;
	/// <summary>
	/// Looks up the scene instance on first use and caches it; the getter returns null while no
	/// instance exists.
	/// </summary>
	public static FriendCapsuleManager Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = FindObjectOfType<FriendCapsuleManager>();
			}
			return s_instance;
		}
	}

	public static readonly int MaxNumFriends = 5;
	public static readonly TimeSpan MaxRechargeTime = new TimeSpan(24, 0, 0);

	/// <summary>
	/// Both arrays share slot indices, and Awake fills every entry so later code can dereference
	/// them.
	/// </summary>
	private RechargeTime[] m_rechargeTimes = new RechargeTime[MaxNumFriends];
	private FriendCapsule[] m_friendCapsules = new FriendCapsule[MaxNumFriends];

	private bool LoadedFromProfile { get; set; }

	private bool LoadedFromServer { get; set; }

	void Awake()
	{
		for (int i = 0; i < MaxNumFriends; i++)
		{
			m_rechargeTimes[i] = new RechargeTime();
			m_friendCapsules[i] = new FriendCapsule();
		}
	}
	/// <summary>
	/// Entries that are not dictionaries, or that lack an Index in range, are skipped. A missing
	/// Hours or Minutes defaults to 0, so an entry with only an Index means midnight. Slots that
	/// are not listed keep their current times.
	/// </summary>
	public void Setup(List<object> gameData)
	{
		if (gameData != null)
		{
			object v = null;
			for (int i = 0; i < gameData.Count; i++)
			{
				Dictionary<string, object> data = gameData[i] as Dictionary<string, object>;
				if (data != null)
				{
					int index = -1;
					int hours = 0;
					int minutes = 0;

					if (data.TryGetValue("Index", out v))
					{
						index = Convert.ToInt32(v);
					}
					if (data.TryGetValue("Hours", out v))
					{
						hours = Convert.ToInt32(v);
					}
					if (data.TryGetValue("Minutes", out v))
					{
						minutes = Convert.ToInt32(v);
					}

					if (0 <= index && index < MaxNumFriends)
					{
						m_rechargeTimes[index] = new RechargeTime()
						{
							Hours = hours,
							Minutes = minutes,
						};
					}
				}
			}
		}
	}

	public Dictionary<string, object> ToDictionary()
	{
		Dictionary<string, object> data = new Dictionary<string, object>();
		for (int i = 0; i < m_friendCapsules.Length; i++)
		{
			// Keys run from FriendCapsule0 to FriendCapsule4, and FromDictionary reads the same
			// keys back.
			string key = string.Format("FriendCapsule{0}", i);
			Dictionary<string, object> d = new Dictionary<string, object>();
			d.Add("PCubedID", m_friendCapsules[i].PCubedID);
			d.Add("NextRecharge", m_friendCapsules[i].NextRecharge);
			data.Add(key, d);
		}
		return data;
	}

	public void FromDictionary(Dictionary<string, object> profile)
	{
		object v = null;
		for (int i = 0; i < m_friendCapsules.Length; i++)
		{
			string key = string.Format("FriendCapsule{0}", i);
			// A missing key leaves the slot unchanged. A present key overwrites both fields, and
			// an absent field becomes 0 or DateTime.MinValue, not the -1 empty marker.
			if (profile.TryGetValue(key, out v))
			{
				object o = null;
				long id = 0;
				DateTime date = DateTime.MinValue;
				Dictionary<string, object> d = v as Dictionary<string, object>;
				if (d.TryGetValue("PCubedID", out o))
				{
					id = Convert.ToInt64(o);
				}
				if (d.TryGetValue("NextRecharge", out o))
				{
					// The date is parsed from the value's string form, so a DateTime saved by
					// ToDictionary round-trips through ToString.
					date = Convert.ToDateTime(o.ToString());
				}
				m_friendCapsules[i].PCubedID = id;
				m_friendCapsules[i].NextRecharge = date;
			}
		}

		// Profile and server loads can arrive in either order, and both flags must be set before
		// InitialiseFriendCapsules passes its check.
		LoadedFromProfile = true;

		InitialiseFriendCapsules();
	}

	private void OnPublicUserStateReceived()
	{
		LoadedFromServer = true;

		InitialiseFriendCapsules();
	}

	private void InitialiseFriendCapsules()
	{
		if (LoadedFromProfile && LoadedFromServer)
		{
		}
	}

	private void AddNewFriendCapsule(long pcubedID)
	{
		for (int i = 0; i < m_friendCapsules.Length; i++)
		{
			// If no slot holds -1, the call does nothing.
			if (m_friendCapsules[i] != null && m_friendCapsules[i].PCubedID == -1)
			{
				m_friendCapsules[i].PCubedID = pcubedID;
				m_friendCapsules[i].NextRecharge = GetNextRecharge(i, DateTime.Now);
				break;
			}
		}
	}

	private void DeleteFriendCapsule(int index)
	{
		if (0 <= index && index < m_friendCapsules.Length)
		{
			m_friendCapsules[index].PCubedID = -1;
			m_friendCapsules[index].NextRecharge = DateTime.MinValue;
		}
	}

	private DateTime GetNextRecharge(int index, DateTime current)
	{
		RechargeTime recharge = m_rechargeTimes[index];
		if (recharge != null)
		{
			// With current 14:30, a 09:00 recharge has already passed, so tomorrow 09:00 is returned;
			// an 18:15 recharge gives today 18:15.
			DateTime midnight = current.Date;
			DateTime next = midnight.Add(new TimeSpan(0, recharge.Hours, recharge.Minutes, 0));
			DateTime tomorrow = midnight.Add(new TimeSpan(1, recharge.Hours, recharge.Minutes, 0));
			// The comparison is strict, so a recharge time exactly equal to current yields
			// tomorrow.
			return (next > current) ? next : tomorrow;
		}
		// A slot with no recharge time gets an immediate next recharge.
		return DateTime.Now;
	}

	public void RegenerateRechargeTime(int index)
	{
		if (0 <= index && index < m_friendCapsules.Length)
		{
			m_friendCapsules[index].NextRecharge = GetNextRecharge(index, DateTime.Now);
		}
	}
}
