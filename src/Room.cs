using System;
using UnityEngine;

/// <summary>
/// Sits beside its LevelupObjectController. RefreshCharacters is raised from Update with the
/// purchase state: on the first Update, then on every change.
/// </summary>
public class Room : MonoBehaviour
{
	public ClickerGame.Sector Sector;

	public event Action<bool> RefreshCharacters;

	private LevelupObjectController m_controller;
	private bool m_hasRaised;
	private bool m_lastPurchased;

	public LevelupObjectController Controller
	{
		get
		{
			if (m_controller == null)
			{
				m_controller = GetComponent<LevelupObjectController>();
			}
			return m_controller;
		}
	}

	private void Update()
	{
		bool purchased = Controller.IsPurchased;
		if (!m_hasRaised || purchased != m_lastPurchased)
		{
			m_hasRaised = true;
			m_lastPurchased = purchased;
			if (RefreshCharacters != null)
			{
				RefreshCharacters(purchased);
			}
		}
	}
}
