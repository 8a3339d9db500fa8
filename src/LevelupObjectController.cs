using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One room's purchase state and income. The income is computed on every read, so it always holds
/// the current investor bonus, ad boosts, bought income upgrades and oddball perks; the income text
/// is rewritten every frame.
/// </summary>
public class LevelupObjectController : MonoBehaviour
{
	public ClickerConstants.TopicType ItemTopic;
	public double BaseIncomePerSecond;
	public Text IncomeText;

	/// <summary>
	/// Set in the scene: a new player owns the first room.
	/// </summary>
	public bool IsPurchased;

	public double IncomePerSecond
	{
		get
		{
			double income = BaseIncomePerSecond * (1 + InvestorManager.Instance.InvestorModifier / 100);
			income *= AdBoostManager.Instance.CurrentMultiplier * AdBoostManager.Instance.ExtraMultiplier;
			income *= UpgradeMultiplier(UpgradesManager.Instance.listController.ListItems) * UpgradeMultiplier(ShopManager.Instance.listController.ListItems);

			Room room = GetComponent<Room>();
			if (room != null)
			{
				income *= 1 + OddballManager.Instance.PerksManager.GetProfitBonus(room) / 100;
			}
			return income;
		}
	}

	private void Update()
	{
		Refresh();
	}

	public void Refresh()
	{
		if (IncomeText != null)
		{
			IncomeText.text = ClickerHelpers.PrettyPrintDouble(IncomePerSecond, 2, true);
		}
	}

	/// <summary>
	/// The product of the Rewards of the bought income upgrades of this room's topic.
	/// </summary>
	private double UpgradeMultiplier(List<DCListItem> upgrades)
	{
		double multiplier = 1;
		for (int i = 0; i < upgrades.Count; i++)
		{
			DCListItem upgrade = upgrades[i];
			if (upgrade.IsPurchased && upgrade.UpgradeType == ClickerConstants.UpgradeType.Income && upgrade.ItemTopic == ItemTopic)
			{
				multiplier *= upgrade.Reward;
			}
		}
		return multiplier;
	}
}
