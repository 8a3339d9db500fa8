using System.Collections.Generic;
using UnityEngine;
using MelriLor.Core;

/// <summary>
/// Holds every room's LevelupObjectController and answers questions about the purchased ones.
/// </summary>
public class LevelUpObjectManager : MonoBehaviour
{
	private static LevelUpObjectManager s_instance;

	public List<LevelupObjectController> Controllers = new List<LevelupObjectController>();

	public System.Action onDataUpdate;

	public static LevelUpObjectManager Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = FindObjectOfType<LevelUpObjectManager>();
			}
			return s_instance;
		}
	}

	public int GamesUnlocked
	{
		get
		{
			int count = 0;
			for (int i = 0; i < Controllers.Count; ++i)
			{
				if (Controllers[i].IsPurchased)
				{
					count++;
				}
			}
			return count;
		}
	}

	public List<LevelupObjectController> GetUnusedObjectControllers(HashSet<LevelupObjectController> used)
	{
		List<LevelupObjectController> unused = new List<LevelupObjectController>();
		for (int i = 0; i < Controllers.Count; ++i)
		{
			if (!used.Contains(Controllers[i]))
			{
				unused.Add(Controllers[i]);
			}
		}
		return unused;
	}

	/// <summary>
	/// Draws evenly among the purchased controllers of the list; null when none is purchased.
	/// </summary>
	public LevelupObjectController GetRandomPurchasedObjectControllerFromList(List<LevelupObjectController> controllers)
	{
		List<LevelupObjectController> purchased = new List<LevelupObjectController>();
		for (int i = 0; i < controllers.Count; ++i)
		{
			if (controllers[i].IsPurchased)
			{
				purchased.Add(controllers[i]);
			}
		}

		return purchased.GetRandom();
	}

	/// <summary>
	/// The first purchased controller whose room is on screen (active in the hierarchy), or null.
	/// </summary>
	public LevelupObjectController GetActivePurchasedObjectController()
	{
		for (int i = 0; i < Controllers.Count; ++i)
		{
			LevelupObjectController controller = Controllers[i];
			if (controller.IsPurchased && controller.gameObject.activeInHierarchy)
			{
				return controller;
			}
		}
		return null;
	}

	public double TotalValuePerSecondForAllGames()
	{
		double total = 0;
		for (int i = 0; i < Controllers.Count; ++i)
		{
			if (Controllers[i].IsPurchased)
			{
				total += Controllers[i].IncomePerSecond;
			}
		}
		return total;
	}

	public void ForceCellUpdates()
	{
		for (int i = 0; i < Controllers.Count; ++i)
		{
			Controllers[i].Refresh();
		}

		if (onDataUpdate != null)
		{
			onDataUpdate();
		}
	}
}
