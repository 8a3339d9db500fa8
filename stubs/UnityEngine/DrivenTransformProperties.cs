// Stand-in for the Unity engine's DrivenTransformProperties (Unity is not on this machine).
namespace UnityEngine
{
	[System.Flags]
	public enum DrivenTransformProperties
	{
		Scale = 0x7000
	}
}
