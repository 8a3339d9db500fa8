using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The room upgrades bought with cash, and the news of any upgrade bought.
/// </summary>
public class UpgradesManager : MonoBehaviour
{
	private static UpgradesManager s_instance;

	public DCListController listController;

	public event Action<IListItem> OnUpgradePurchased;

	public static UpgradesManager Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = FindObjectOfType<UpgradesManager>();
			}
			return s_instance;
		}
	}

	/// <summary>
	/// True when every room upgrade is bought; false when there are none.
	/// </summary>
	public bool HasPurchasedAllUpgrades
	{
		get
		{
			List<DCListItem> items = listController.ListItems;
			if (items.Count == 0)
			{
				return false;
			}
			for (int i = 0; i < items.Count; i++)
			{
				if (!items[i].IsPurchased)
				{
					return false;
				}
			}
			return true;
		}
	}

	public void Setup(List<object> data)
	{
		if (listController != null && data != null)
		{
			listController.SetupListCells(data);
		}
	}

	public void NotifyUpgradePurchased(IListItem upgrade)
	{
		if (OnUpgradePurchased != null)
		{
			OnUpgradePurchased(upgrade);
		}
	}
}
