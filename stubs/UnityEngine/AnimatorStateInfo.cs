// Stand-in for the Unity engine's AnimatorStateInfo (Unity is not on this machine).
namespace UnityEngine
{
	/// <summary>
	/// The game's state behaviours read nothing of it.
	/// </summary>
	public struct AnimatorStateInfo
	{
	}
}
