// Stand-in for the Unity engine's UI CanvasScaler (Unity is not on this machine).
namespace UnityEngine.UI
{
	public class CanvasScaler : MonoBehaviour
	{
		[SerializeField]
		private float m_matchWidthOrHeight;
		[SerializeField]
		private Vector2 m_referenceResolution = new Vector2(800f, 600f);

		/// <summary>
		/// 0 matches the width, 1 the height.
		/// </summary>
		public float matchWidthOrHeight
		{
			get { return m_matchWidthOrHeight; }
			set { m_matchWidthOrHeight = value; }
		}

		public Vector2 referenceResolution
		{
			get { return m_referenceResolution; }
			set { m_referenceResolution = value; }
		}
	}
}
