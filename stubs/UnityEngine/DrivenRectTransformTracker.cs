// Stand-in for the Unity engine's DrivenRectTransformTracker (Unity is not on this machine).
namespace UnityEngine
{
	/// <summary>
	/// Locks driven values in Unity's editor only; in a player it does nothing, as here.
	/// </summary>
	public struct DrivenRectTransformTracker
	{
		public void Add(Object driver, RectTransform rectTransform, DrivenTransformProperties drivenProperties)
		{
		}

		public void Clear()
		{
		}
	}
}
