// Stand-in for the Unity engine's WaitForEndOfFrame (Unity is not on this machine).
namespace UnityEngine
{
	/// <summary>
	/// The coroutine resumes after the frame's OnGUI pass.
	/// </summary>
	public sealed class WaitForEndOfFrame
	{
	}
}
