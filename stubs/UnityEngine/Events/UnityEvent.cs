// Stand-in for the Unity engine's UnityEvent (Unity is not on this machine).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	/// <summary>
	/// Listeners added at run time, which Instantiate does not copy, and those the inspector saves
	/// (AddPersistentListener), which it copies, as in Unity.
	/// </summary>
	[Serializable]
	public class UnityEvent
	{
		private readonly List<UnityAction> m_listeners = new List<UnityAction>();
		[SerializeField]
		private List<PersistentCall> m_persistentCalls = new List<PersistentCall>();

		public void AddListener(UnityAction call)
		{
			m_listeners.Add(call);
		}

		/// <summary>
		/// Host side, what the inspector saves: a public method of a scene object or prefab.
		/// </summary>
		public void AddPersistentListener(UnityAction call)
		{
			PersistentCall persistent = new PersistentCall();
			persistent.m_target = (Object)call.Target;
			persistent.m_methodName = call.Method.Name;
			m_persistentCalls.Add(persistent);
		}

		/// <summary>
		/// Calls the saved listeners, then those added at run time, as present when it starts.
		/// </summary>
		public void Invoke()
		{
			PersistentCall[] calls = m_persistentCalls.ToArray();
			for (int i = 0; i < calls.Length; i++)
			{
				calls[i].Invoke();
			}
			UnityAction[] listeners = m_listeners.ToArray();
			for (int i = 0; i < listeners.Length; i++)
			{
				listeners[i]();
			}
		}
	}
}
