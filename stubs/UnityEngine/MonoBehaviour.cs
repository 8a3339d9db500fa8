// Stand-in for the Unity engine's MonoBehaviour (Unity is not on this machine).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// The player calls its messages by name (Awake, OnEnable, Start, FixedUpdate, Update, OnGUI,
	/// OnDisable, OnDestroy), whatever their access; see Player and Lifecycle.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		internal Messages m_messages;
		internal bool m_awake;
		internal bool m_live;
		internal bool m_started;
		internal bool m_destroyCalled;
		internal readonly List<Coroutine> m_coroutines = new List<Coroutine>();

		/// <summary>
		/// Runs the routine to its first yield at once. On an inactive object nothing runs and
		/// null is returned, as in Unity.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Coroutine.Start(this, routine);
		}

		public void StopAllCoroutines()
		{
			Coroutine.StopAll(this);
		}
	}
}
