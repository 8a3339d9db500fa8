// Stand-in for the Unity engine's EventSystem (Unity is not on this machine).
namespace UnityEngine.EventSystems
{
	/// <summary>
	/// current is the first enabled EventSystem; null when the scene has none.
	/// </summary>
	public class EventSystem : MonoBehaviour
	{
		public static EventSystem current { get; set; }

		private void OnEnable()
		{
			if (current == null)
			{
				current = this;
			}
		}

		private void OnDisable()
		{
			if (current == this)
			{
				current = null;
			}
		}
	}
}
