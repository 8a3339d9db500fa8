// Stand-in for the Unity engine's AndroidJavaClass (Unity is not on this machine).
namespace UnityEngine
{
	/// <summary>
	/// A class, not an instance: making one calls no constructor, so nothing is recorded.
	/// </summary>
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className, null, false)
		{
		}
	}
}
