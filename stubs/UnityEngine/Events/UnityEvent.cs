// Stand-in for the Unity engine's UnityEvent (Unity is not on this machine).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	/// <summary>
	/// Only listeners added at run time (Instantiate does not copy them, as in Unity).
	/// </summary>
	[Serializable]
	public class UnityEvent
	{
		private readonly List<UnityAction> m_listeners = new List<UnityAction>();

		public void AddListener(UnityAction call)
		{
			m_listeners.Add(call);
		}

		/// <summary>
		/// Calls the listeners present when it starts, in the order they were added.
		/// </summary>
		public void Invoke()
		{
			UnityAction[] listeners = m_listeners.ToArray();
			for (int i = 0; i < listeners.Length; i++)
			{
				listeners[i]();
			}
		}
	}
}
