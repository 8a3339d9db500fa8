using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A button that can call for the player's attention.
/// </summary>
public class DCButton : Button
{
	/// <summary>
	/// Optional; shown while the call to action is on.
	/// </summary>
	public GameObject m_callToAction;

	private bool m_callToActionEnabled;

	public bool CallToActionEnabled
	{
		get { return m_callToActionEnabled; }
		set
		{
			m_callToActionEnabled = value;
			if (m_callToAction != null)
			{
				m_callToAction.SetActive(value);
			}
		}
	}
}
