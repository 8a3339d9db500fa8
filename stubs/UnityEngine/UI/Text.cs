// Stand-in for the Unity engine's UI Text (Unity is not on this machine).
namespace UnityEngine.UI
{
	public class Text : Graphic
	{
		[SerializeField]
		private string m_text = string.Empty;
		[SerializeField]
		private int m_fontSize = 14;

		public string text
		{
			get { return m_text; }
			set { m_text = value ?? string.Empty; }
		}

		/// <summary>
		/// No font here: each character counts half the font size.
		/// </summary>
		public float preferredWidth
		{
			get { return m_text.Length * m_fontSize * 0.5f; }
		}
	}
}
