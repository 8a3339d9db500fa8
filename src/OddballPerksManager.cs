using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the oddballs whose perks are on (their character stands in its room) and gives each room
/// the profit bonus of those that belong to it.
/// </summary>
public class OddballPerksManager : MonoBehaviour
{
	private HashSet<Oddball> m_activeOddballs = new HashSet<Oddball>();

	public void AddPerks(Oddball oddball)
	{
		m_activeOddballs.Add(oddball);
		LevelUpObjectManager.Instance.ForceCellUpdates();
	}

	public void RemovePerks(Oddball oddball)
	{
		m_activeOddballs.Remove(oddball);
		LevelUpObjectManager.Instance.ForceCellUpdates();
	}

	/// <summary>
	/// Percent: the bonus of the room's oddball while its perks are on.
	/// </summary>
	public double GetProfitBonus(Room room)
	{
		Oddball oddball = OddballManager.Instance.GetOddballForRoom(room);
		return oddball != null && m_activeOddballs.Contains(oddball) ? oddball.Data.ProfitBonus : 0;
	}
}
