// Stand-in for the Unity engine's UI Button (Unity is not on this machine).
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Button : Selectable
	{
		[SerializeField]
		private UnityEvent m_onClick = new UnityEvent();

		public UnityEvent onClick
		{
			get { return m_onClick; }
			set { m_onClick = value; }
		}
	}
}
