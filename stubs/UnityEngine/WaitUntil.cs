// Stand-in for the Unity engine's WaitUntil (Unity is not on this machine).
using System;

namespace UnityEngine
{
	/// <summary>
	/// The coroutine resumes in the first later frame where the predicate is true.
	/// </summary>
	public sealed class WaitUntil
	{
		internal readonly Func<bool> m_predicate;

		public WaitUntil(Func<bool> predicate)
		{
			m_predicate = predicate;
		}
	}
}
