// Stand-in for the Unity engine's PointerEventData (Unity is not on this machine).
namespace UnityEngine.EventSystems
{
	/// <summary>
	/// No input module here: the event carries nothing the handlers read.
	/// </summary>
	public class PointerEventData
	{
		public PointerEventData(EventSystem eventSystem)
		{
		}
	}
}
