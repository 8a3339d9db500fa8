// Stand-in for the Unity engine's Behaviour (Unity is not on this machine).
namespace UnityEngine
{
	public class Behaviour : Component
	{
		[SerializeField]
		private bool m_enabled = true;

		/// <summary>
		/// On a MonoBehaviour of an active object, a change calls OnEnable or OnDisable.
		/// </summary>
		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value)
				{
					return;
				}
				m_enabled = value;
				MonoBehaviour behaviour = this as MonoBehaviour;
				if (behaviour != null)
				{
					Lifecycle.UpdateState(behaviour);
				}
			}
		}

		public bool isActiveAndEnabled
		{
			get { return m_enabled && !m_destroyed && m_gameObject.activeInHierarchy; }
		}
	}
}
