// Stand-in for the Unity engine's SpriteRenderer (Unity is not on this machine).
namespace UnityEngine
{
	public class SpriteRenderer : Component
	{
		[SerializeField]
		private Sprite m_sprite;
		[SerializeField]
		private int m_sortingOrder;

		public Sprite sprite
		{
			get { return m_sprite; }
			set { m_sprite = value; }
		}

		public int sortingOrder
		{
			get { return m_sortingOrder; }
			set { m_sortingOrder = value; }
		}
	}
}
