// Stand-in for the Unity engine's CanvasGroup (Unity is not on this machine).
namespace UnityEngine
{
	/// <summary>
	/// While not interactable, the Selectables at and under it take no clicks.
	/// </summary>
	public class CanvasGroup : Behaviour
	{
		[SerializeField]
		private bool m_interactable = true;

		public bool interactable
		{
			get { return m_interactable; }
			set { m_interactable = value; }
		}
	}
}
