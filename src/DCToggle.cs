using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A HUD toggle that can show it has something ready and can call for the player's attention.
/// </summary>
public class DCToggle : Toggle
{
	/// <summary>
	/// Plays while the toggle is ready.
	/// </summary>
	public Animation m_readyAnimation;
	/// <summary>
	/// The art of the disabled toggle; the shop banner stays hidden while it shows.
	/// </summary>
	public GameObject m_DisabledOff;
	/// <summary>
	/// Optional; shown while the toggle is ready.
	/// </summary>
	public GameObject m_readyMark;

	private bool m_readyEnabled;
	private bool m_callToActionEnabled;

	public bool ReadyEnabled
	{
		get { return m_readyEnabled; }
		set
		{
			if (m_readyEnabled == value)
			{
				return;
			}
			m_readyEnabled = value;

			if (m_readyMark != null)
			{
				m_readyMark.SetActive(value);
			}
			if (value)
			{
				m_readyAnimation.Play();
			}
			else
			{
				m_readyAnimation.Stop();
			}
		}
	}

	public bool CallToActionEnabled
	{
		get { return m_callToActionEnabled; }
		set
		{
			m_callToActionEnabled = value;
		}
	}
}
