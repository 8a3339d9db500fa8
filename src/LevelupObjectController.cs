using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One room's purchase state and income. The income is computed on every read, so it always holds
/// the current investor bonus, ad boosts and oddball perks.
/// </summary>
public class LevelupObjectController : MonoBehaviour
{
	public ClickerConstants.TopicType ItemTopic;
	public double BaseIncomePerSecond;
	public Text IncomeText;

	[SerializeField]
	private bool m_isPurchased;

	public bool IsPurchased
	{
		get { return m_isPurchased; }
		set { m_isPurchased = value; }
	}

	public double IncomePerSecond
	{
		get
		{
			double income = BaseIncomePerSecond * (1 + InvestorManager.Instance.InvestorModifier / 100);
			income *= AdBoostManager.Instance.CurrentMultiplier * AdBoostManager.Instance.ExtraMultiplier;

			Room room = GetComponent<Room>();
			if (room != null)
			{
				income *= 1 + OddballManager.Instance.PerksManager.GetProfitBonus(room) / 100;
			}
			return income;
		}
	}

	public void Refresh()
	{
		if (IncomeText != null)
		{
			IncomeText.text = ClickerHelpers.PrettyPrintDouble(IncomePerSecond, 2, true);
		}
	}
}
