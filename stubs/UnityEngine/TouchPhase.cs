// Stand-in for the Unity engine's TouchPhase (Unity is not on this machine).
namespace UnityEngine
{
	public enum TouchPhase
	{
		Began,
		Moved
	}
}
