// Stand-in for the Unity engine's AnimationClip (Unity is not on this machine).
namespace UnityEngine
{
	/// <summary>
	/// Only a name and a length in seconds (0: plays until stopped).
	/// </summary>
	public class AnimationClip : Object
	{
		public float length { get; set; }
	}
}
