// Stand-in for the Unity engine's WaitForSeconds (Unity is not on this machine).
namespace UnityEngine
{
	/// <summary>
	/// The coroutine resumes in the first frame whose Time.time has reached the yield's time plus
	/// the seconds.
	/// </summary>
	public sealed class WaitForSeconds
	{
		internal readonly float m_seconds;

		public WaitForSeconds(float seconds)
		{
			m_seconds = seconds;
		}
	}
}
