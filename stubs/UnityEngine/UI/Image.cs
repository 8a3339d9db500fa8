// Stand-in for the Unity engine's UI Image (Unity is not on this machine).
namespace UnityEngine.UI
{
	public class Image : Graphic
	{
		[SerializeField]
		private Sprite m_sprite;

		public Sprite sprite
		{
			get { return m_sprite; }
			set { m_sprite = value; }
		}
	}
}
