// Stand-in for the Unity engine's UI Toggle (Unity is not on this machine).
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Toggle : Selectable
	{
		[SerializeField]
		private bool m_isOn;
		[SerializeField]
		private UnityEvent<bool> m_onValueChanged = new UnityEvent<bool>();

		public UnityEvent<bool> onValueChanged
		{
			get { return m_onValueChanged; }
			set { m_onValueChanged = value; }
		}

		/// <summary>
		/// A change raises onValueChanged.
		/// </summary>
		public bool isOn
		{
			get { return m_isOn; }
			set
			{
				if (m_isOn == value)
				{
					return;
				}
				m_isOn = value;
				m_onValueChanged.Invoke(value);
			}
		}

		/// <summary>
		/// A click flips isOn when the toggle is active, enabled and interactable.
		/// </summary>
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (isActiveAndEnabled && IsInteractable())
			{
				isOn = !isOn;
			}
		}
	}
}
