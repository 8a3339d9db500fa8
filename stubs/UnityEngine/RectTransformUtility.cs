// Stand-in for the Unity engine's RectTransformUtility (Unity is not on this machine).
namespace UnityEngine
{
	public static class RectTransformUtility
	{
		/// <summary>
		/// World and screen coordinates are the same here; the camera may be null.
		/// </summary>
		public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
		{
			return new Vector2(worldPoint.x, worldPoint.y);
		}
	}
}
