// Stand-in for the Unity engine's UI ScrollRect (Unity is not on this machine).
namespace UnityEngine.UI
{
	/// <summary>
	/// No dragging or layout here: the vertical position is kept as set (1 is the top).
	/// </summary>
	public class ScrollRect : MonoBehaviour
	{
		[SerializeField]
		private RectTransform m_content;

		public RectTransform content
		{
			get { return m_content; }
			set { m_content = value; }
		}

		public float verticalNormalizedPosition { get; set; }
	}
}
