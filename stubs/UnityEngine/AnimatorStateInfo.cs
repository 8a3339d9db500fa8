// Stand-in for the Unity engine's AnimatorStateInfo (Unity is not on this machine).
namespace UnityEngine
{
	/// <summary>
	/// No state machine runs here, so the state carries nothing the game reads.
	/// </summary>
	public struct AnimatorStateInfo
	{
	}
}
