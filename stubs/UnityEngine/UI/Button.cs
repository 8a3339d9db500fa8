// Stand-in for the Unity engine's UI Button (Unity is not on this machine).
using UnityEngine.Events;
using UnityEngine.EventSystems;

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

		/// <summary>
		/// A click invokes onClick when the button is active, enabled and interactable.
		/// </summary>
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (isActiveAndEnabled && IsInteractable())
			{
				m_onClick.Invoke();
			}
		}
	}
}
