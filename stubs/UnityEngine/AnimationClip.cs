// Stand-in for the Unity engine's AnimationClip (Unity is not on this machine).
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// A name, a length in seconds (0: plays until stopped) and its events; nothing is animated.
	/// </summary>
	public class AnimationClip : Object
	{
		private readonly List<AnimationEvent> m_events = new List<AnimationEvent>();

		public float length { get; set; }

		public void AddEvent(AnimationEvent evt)
		{
			m_events.Add(evt);
			m_events.Sort((a, b) => a.time.CompareTo(b.time));
		}

		/// <summary>
		/// Sends the events from the time from (included when fromStart) to the time to, in order.
		/// </summary>
		internal void SendEvents(GameObject target, float from, float to, bool fromStart)
		{
			AnimationEvent[] events = m_events.ToArray();
			for (int i = 0; i < events.Length; i++)
			{
				float time = events[i].time;
				if ((time > from || (fromStart && time == from)) && time <= to)
				{
					Messages.SendMessage(target, events[i].functionName);
				}
			}
		}
	}
}
