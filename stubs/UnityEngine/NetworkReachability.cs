// Stand-in for the Unity engine's NetworkReachability (Unity is not on this machine).
namespace UnityEngine
{
	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaLocalAreaNetwork
	}
}
