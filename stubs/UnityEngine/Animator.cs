// Stand-in for the Unity engine's Animator (Unity is not on this machine).
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// No clips or state machine run: the calls are recorded for the host to read, and the host
	/// calls what the animations' events would.
	/// </summary>
	public class Animator : Behaviour
	{
		private readonly HashSet<string> m_triggers = new HashSet<string>();
		private readonly Dictionary<string, bool> m_bools = new Dictionary<string, bool>();

		/// <summary>
		/// Host side: the state last asked for with Play.
		/// </summary>
		public string LastPlayed { get; private set; }

		public void SetTrigger(string name)
		{
			m_triggers.Add(name);
		}

		public void ResetTrigger(string name)
		{
			m_triggers.Remove(name);
		}

		/// <summary>
		/// Host side: set by SetTrigger until ResetTrigger (no transition uses it up).
		/// </summary>
		public bool IsTriggerSet(string name)
		{
			return m_triggers.Contains(name);
		}

		public void SetBool(string name, bool value)
		{
			m_bools[name] = value;
		}

		public bool GetBool(string name)
		{
			bool value;
			return m_bools.TryGetValue(name, out value) && value;
		}

		public void Play(string stateName)
		{
			LastPlayed = stateName;
		}
	}
}
