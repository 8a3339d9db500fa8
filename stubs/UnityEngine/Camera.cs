// Stand-in for the Unity engine's Camera (Unity is not on this machine).
namespace UnityEngine
{
	/// <summary>
	/// Screen and world coordinates are the same here.
	/// </summary>
	public class Camera : Behaviour
	{
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return position;
		}
	}
}
