// Stand-in for the Unity engine's TextureFormat (Unity is not on this machine).
namespace UnityEngine
{
	public enum TextureFormat
	{
		RGB24 = 3,
		RGBA32 = 4
	}
}
