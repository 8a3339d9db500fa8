// Stand-in for the Unity engine's UI Graphic (Unity is not on this machine).
namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : MonoBehaviour
	{
		[SerializeField]
		private int m_depth;

		/// <summary>
		/// The nearest Canvas on this object or above it.
		/// </summary>
		public Canvas canvas
		{
			get
			{
				for (Transform t = transform; t != null; t = t.m_parent)
				{
					Canvas found = t.m_gameObject.GetComponent<Canvas>();
					if (found != null)
					{
						return found;
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Drawing order; nothing draws here, so the host sets it.
		/// </summary>
		public int depth
		{
			get { return m_depth; }
			set { m_depth = value; }
		}

		public RectTransform rectTransform
		{
			get { return transform as RectTransform; }
		}
	}
}
