// Stand-in for the Unity engine's AnimationEvent (Unity is not on this machine).
namespace UnityEngine
{
	/// <summary>
	/// A call by name, sent to the animated GameObject when the clip's time passes time. The
	/// methods the game's clips call take no parameter.
	/// </summary>
	public sealed class AnimationEvent
	{
		public float time;
		public string functionName;
	}
}
