// Stand-in for the Unity engine's UnityAction delegate (Unity is not on this machine).
namespace UnityEngine.Events
{
	public delegate void UnityAction();
}
