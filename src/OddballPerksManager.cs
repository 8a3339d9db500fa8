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
	/// Percent: the sum of the active oddballs' bonuses whose room topic and environment match.
	/// </summary>
	public double GetProfitBonus(Room room)
	{
		double bonus = 0;
		foreach (Oddball oddball in m_activeOddballs)
		{
			if (oddball.Data.Room == room.Controller.ItemTopic && oddball.Data.Environment == room.Sector.SectorIndex)
			{
				bonus += oddball.Data.ProfitBonus;
			}
		}
		return bonus;
	}
}
