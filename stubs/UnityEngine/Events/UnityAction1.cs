// Stand-in for the Unity engine's UnityAction<T0> delegate (Unity is not on this machine).
namespace UnityEngine.Events
{
	public delegate void UnityAction<T0>(T0 arg0);
}
