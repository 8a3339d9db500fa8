// Stand-in for the Unity engine's UnityEvent<T0> (Unity is not on this machine).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	/// <summary>
	/// Only listeners added at run time (Instantiate does not copy them, as in Unity).
	/// </summary>
	[Serializable]
	public class UnityEvent<T0>
	{
		private readonly List<UnityAction<T0>> m_listeners = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call)
		{
			m_listeners.Add(call);
		}

		public void Invoke(T0 arg0)
		{
			UnityAction<T0>[] listeners = m_listeners.ToArray();
			for (int i = 0; i < listeners.Length; i++)
			{
				listeners[i](arg0);
			}
		}
	}
}
