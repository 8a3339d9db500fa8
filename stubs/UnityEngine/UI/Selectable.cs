// Stand-in for the Unity engine's UI Selectable (Unity is not on this machine).
namespace UnityEngine.UI
{
	public class Selectable : MonoBehaviour
	{
		[SerializeField]
		private bool m_interactable = true;

		public bool interactable
		{
			get { return m_interactable; }
			set { m_interactable = value; }
		}

		/// <summary>
		/// Also false under a CanvasGroup (on this object or above) that is not interactable.
		/// </summary>
		public virtual bool IsInteractable()
		{
			if (!m_interactable)
			{
				return false;
			}
			for (Transform t = transform; t != null; t = t.m_parent)
			{
				CanvasGroup group = t.m_gameObject.GetComponent<CanvasGroup>();
				if (group != null && !group.interactable)
				{
					return false;
				}
			}
			return true;
		}
	}
}
