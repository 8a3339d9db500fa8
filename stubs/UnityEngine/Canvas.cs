// Stand-in for the Unity engine's Canvas (Unity is not on this machine).
namespace UnityEngine
{
	public class Canvas : Behaviour
	{
		[SerializeField]
		private Camera m_worldCamera;

		public Camera worldCamera
		{
			get { return m_worldCamera; }
			set { m_worldCamera = value; }
		}
	}
}
