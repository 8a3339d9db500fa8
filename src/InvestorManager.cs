using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// Tracks the share balance and the shares a reset would grant, saves and loads them, and drives
/// the upgrade shop list.
/// </summary>
public sealed class InvestorManager : MonoBehaviour
{
	#region Properties
	/// <summary>
	/// Manager is a singleton class
	/// </summary>
	private static InvestorManager _instance;
	/// <summary>
	/// Manager is a singleton class
	/// </summary>
	public static InvestorManager Instance
	{
		get
		{
			// The lookup is lazy and cached, and it returns null if no instance is in the scene.
			if (_instance == null)
			{
				_instance = FindObjectOfType<InvestorManager>();
			}
			return _instance;
		}
	}

	/// <summary>
	/// Investor balance (spendable currency)
	/// </summary>
	private double _currentInvestorTotal = 0;
	public double CurrentInvestorTotal
	{
		get { return _currentInvestorTotal; }
		set
		{
			_currentInvestorTotal = value;
			if (OnCurrentInvestorTotalChanged != null)
			{
				OnCurrentInvestorTotalChanged();
			}
		}
	}
	/// <summary>
	/// How many investors have been recieved during the entirety of the game
	/// </summary>
	private double _lifeTimeInvestorsEarned = 0;
	/// <summary>
	/// How many investors have been recieved during the entirety of the game
	/// </summary>
	public double LifeTimeInvestorsEarned
	{
		get
		{
			return _lifeTimeInvestorsEarned;
		}

		private set
		{
			_lifeTimeInvestorsEarned = value;

			if (OnLifeTimeInvestorsChanged != null)
			{
				OnLifeTimeInvestorsChanged();
			}
		}
	}

	/// <summary>
	/// Investors multiplier constant value
	/// </summary>
	private const double InvestorsMultiplier = 150;
	/// <summary>
	/// Scalar value of 10^13
	/// </summary>
	private static readonly double InvestorsScalar = Math.Pow(10, 13);
	/// <summary>
	/// Proportion under which values get small.
	/// </summary>
	private const double LinearProportion = 0.1;
	/// <summary>
	/// Investors that would be gained on restart
	/// </summary>
	private double _investorsGainedOnRestart = 0;
	/// <summary>
	/// Investors that would be gained on restart
	/// </summary>
	public double InvestorsGainedOnRestart
	{
		get { return _investorsGainedOnRestart; }

		set
		{
			_investorsGainedOnRestart = value;
		}
	}

	/// <summary>
	/// Bonus multiplier on all house purchases based on investor investments
	/// </summary>
	public double InvestorModifier { get { return CurrentInvestorTotal * (Bonus); } }

	/// <summary>
	/// The Bonus the player is given from buying investor upgrades.
	/// Same as Sector Gold Bonus
	/// </summary>
	private double _bonus;
	/// <summary>
	/// The Bonus the player is given from buying investor upgrades.
	/// Same as Sector Gold Bonus
	/// </summary>
	public double Bonus
	{
		get { return _bonus; }

		set
		{
			_bonus = value;
		}
	}

	/// <summary>
	/// Each share is worth Bonus of profit, so the shares pending on a reset times Bonus is the
	/// percent shown in the sell dialog.
	/// </summary>
	public double InvestorRestartPercent { get { return InvestorsGainedOnRestart * Bonus; } }

	/// <summary>
	/// Number of investors that would be earned at last restart
	/// </summary>
	public double LifeTimeInvestorsAtLastReset { get; private set; }

	/// <summary>
	/// Lifetime earnings at last restart
	/// </summary>
	public double LifeTimeEarningsAtLastReset { get; private set; }
	
	public System.Action OnLifeTimeInvestorsChanged;

	public int cellAmountToShow = 15;

	public DCListController listController;
	public delegate void SharesAdded();
	public delegate void SharesRemoved();

	public event SharesAdded onSharesAdded;
	public event SharesRemoved onSharesRemoved;
	public System.Action OnCurrentInvestorTotalChanged;
	private List<DCListItem> m_investments = new List<DCListItem>();
	private bool _canDoButtonNotification;
	public int humansAwardedPerRoom = 1;
	public const string SellSharesAchievementId = "ACHIEVEMENT_ID_PLACEHOLDER";
	public static Action PurchaseMade;
	#endregion


	#region monobehaviour
	void Update()
	{
		CalculateNewInvestors();
		UpdateDisplay();
	}
	#endregion

	#region Serialization
	public System.Collections.Generic.Dictionary<string, object> ToDictionary()
	{
		System.Collections.Generic.Dictionary<string, object> dict = new Dictionary<string, object>();
		dict.Add("CurrentInvestorTotal", CurrentInvestorTotal);
		dict.Add("LifeTimeInvestorsEarned", LifeTimeInvestorsEarned);
		dict.Add("InvestorsGainedOnRestart", InvestorsGainedOnRestart);
		dict.Add("LifeTimeEarningsAtLastReset", LifeTimeEarningsAtLastReset);
		dict.Add("LifeTimeInvestorsAtLastReset", LifeTimeInvestorsAtLastReset);

		if (listController != null && listController.Items != null)
		{
			// The save iterates ListItems, but the guard checks Items.
			List<DCListItem> upgrades = listController.ListItems;
			Dictionary<string, object> upgradesDict = new Dictionary<string, object>();
			for (int i = 0; i < upgrades.Count; i++)
			{
				upgrades[i].ToDictionary(upgradesDict);
			}
			dict.Add("InvestorUpgrades", upgradesDict);
		}

		return dict;
	}

	public void FromDictionary(Dictionary<string, object> data)
	{
		object value = null;

		if (data.TryGetValue("CurrentInvestorTotal", out value))
		{
			CurrentInvestorTotal = JSONTools.ReadDouble(value);
		}

		if (data.TryGetValue("LifeTimeInvestorsEarned", out value))
		{
			LifeTimeInvestorsEarned = JSONTools.ReadDouble(value);
		}

		if (data.TryGetValue("InvestorsGainedOnRestart", out value))
		{
			InvestorsGainedOnRestart = JSONTools.ReadDouble(value);
		}

		if (data.TryGetValue("LifeTimeEarningsAtLastReset", out value))
		{
			LifeTimeEarningsAtLastReset = JSONTools.ReadDouble(value);
		}

		if (data.TryGetValue("LifeTimeInvestorsAtLastReset", out value))
		{
			LifeTimeInvestorsAtLastReset = JSONTools.ReadDouble(value);
		}

		if (data.TryGetValue("InvestorUpgrades", out value))
		{
			var dict = value as Dictionary<string, object>;

			// Upgrade entries are matched to m_investments by position, so their saved order must
			// match the order from Setup, and a save holding more entries than m_investments
			// throws.
			List<KeyValuePair<string, object>> entries = new List<KeyValuePair<string, object>>(dict.Count);
			foreach (var pair in dict)
			{
				entries.Add(pair);
			}
			for (int i = 0; i < entries.Count; i++)
			{
				m_investments[i].FromDictionary(entries[i].Value as Dictionary<string, object>);
				if (m_investments[i].IsPurchased)
				{
					// Passing true replays the effect of an earlier purchase without reporting
					// analytics or raising PurchaseMade.
					InvestorUpgradePurchased(m_investments[i], true);
				}
			}

			// index is shared across cells, so each visible cell takes the next unpurchased
			// upgrade in order. Cells left over after all upgrades are used stay hidden.
			int index = 0;
			for (int i = 0; i < listController.Items.Count; i++)
			{
				((DCListObjectController)listController.Items[i]).Hide();
				for (; index < m_investments.Count; index++)
				{
					if (!m_investments[index].IsPurchased)
					{
						((DCListObjectController)listController.Items[i]).SetData(m_investments[index]);
						index++;
						break;
					}
				}
			}
			// CurrentIndex points past the last upgrade placed in a cell.
			listController.CurrentIndex = index;
			SetCellsToShow();
		}
	}

	public void Setup(List<object> data)
	{
		if (listController != null && data != null)
		{
			for (int i = 0; i < data.Count; i++)
			{
				var dict = data[i] as Dictionary <string, object>;
				DCListItem item = new DCListItem();
				item.SetData(dict);
				// Index is the position in the setup data, which is also what the DCListItem
				// overload reports to analytics.
				item.Index = i;
				m_investments.Add(item);
			}
			listController.SetupListCells(m_investments);
		}
	}
	#endregion

	#region Update One-off data
	/// <summary>
	/// Reset InvestorsBank and investor upgrade purchased state
	/// </summary>
	public void HardReset()
	{
		CurrentInvestorTotal = 0;
		InvestorsGainedOnRestart = 0;
		LifeTimeInvestorsEarned = 0;
		LifeTimeEarningsAtLastReset = 0;
		LifeTimeInvestorsAtLastReset = 0;
		Bonus = SettingsManager.Instance.StartingInvestorBonus;

		if (listController != null)
		{
			listController.ResetListCells(false);
		}
	}

	/// <summary>
	/// Informs that an upgrade has been bought
	/// </summary>
	public void InvestorUpgradePurchased(IListItem upgrade, bool prePurchased = false)
	{
		ClickerGameController.Instance.UpgradePurchased(upgrade, prePurchased);

		if (!prePurchased && listController != null && listController.Items != null)
		{
			// This overload reports the 1-based position in Items, and it reports nothing when the
			// upgrade is not found there.
			var itemIndex = listController.Items.IndexOf(upgrade);
			if (itemIndex >= 0)
			{
				ClickerAnalytics.Instance.ReportShareShopPurchase(itemIndex+1);
			}
			if (PurchaseMade != null)
			{
				PurchaseMade();
			}
		}
	}

	public void InvestorUpgradePurchased(DCListItem upgrade, bool prePurchased = false)
	{
		ClickerGameController.Instance.UpgradePurchased(upgrade, prePurchased);

		if (!prePurchased)
		{
			ClickerAnalytics.Instance.ReportShareShopPurchase(upgrade.Index);
			if (PurchaseMade != null)
			{
				PurchaseMade();
			}
		}
	}

	public void OnSellShares()
	{
		// Gains below 5 take the warning path.
		if (InvestorsGainedOnRestart < 5)
		{
			string title = LocalizationManager.Instance.GetLocalizedText("Dialog_5_Share_Min_Title", "Gain Shares");
			string description = LocalizationManager.Instance.GetLocalizedText("Dialog_5_Share_Min_Description", "You should wait until you gain atleast 5 shares before resetting.  \nReset Anyways?");

			PopupDialog.Instance.ShowYesNoDialog(title, description, null, SellShares, false, ClickerSound.critterKillVox);
		}
		else if (InvestorsGainedOnRestart >= CurrentInvestorTotal / 4)
		{
			string title = LocalizationManager.Instance.GetLocalizedText("Dialog_Sell_Shares_Confirm_Title", "Gain Shares");
			string description = LocalizationManager.Instance.GetLocalizedText("Dialog_Sell_Shares_Confirm_Description", "You are about to gain {0} shares.  This will reset your progress, but it's worth it!");
			string sections = LocalizationManager.Instance.GetLocalizedText("Dialog_Sell_Shares_Percent", "Claiming will increase your profits by");
			sections += " " + (ClickerHelpers.PrettyPrintDouble(InvestorRestartPercent, 0, false) + "%");

			description = string.Format(description, ClickerHelpers.PrettyPrintDouble(InvestorsGainedOnRestart,2));

			PopupDialog.Instance.ShowYesNoDialog(title, description, sections, SellShares,
				isImportantMessage: false, confirmSound: ClickerSound.critterKillVox);
		}
		else
		{
			string title = LocalizationManager.Instance.GetLocalizedText("Dialog_25_Percent_Min_Shares_Title", "Gain Shares");
			string description = LocalizationManager.Instance.GetLocalizedText("Dialog_25_Percent_Min_Shares_Description", "You should wait until you gain at least 25% of your current shares before resetting.  \nReset Anyways?");

			PopupDialog.Instance.ShowYesNoDialog(title, description, null, SellShares, false, ClickerSound.critterKillVox);
		}
	}
	void SellShares()
	{
		ClickerGameController.Instance.SharesSold();
		ClickerAnalytics.Instance.ReportShareClaim();
	}
	/// <summary>
	/// Reset state of investors that what wouldn't get resetted by hardreset
	/// </summary>
	public void Reset()
	{
		if (listController != null)
		{
			listController.ResetListCells(false);
		}
		Bonus = SettingsManager.Instance.StartingInvestorBonus;
	}

	/// <summary>
	/// Force the listController to refresh it's cells
	/// </summary>
	public void Refresh()
	{
		if(listController != null)
		{
			listController.Refresh();
		}
	}
	#endregion

	/// <summary>
	/// This will add the value aquired upon reseting, to the spendable currency
	/// </summary>
	public void AwardInvestors()
	{

		ClickerAnalytics.Instance.ReportCurrencyGained(InvestorsGainedOnRestart, "RESET", "Mutants");
		// The balance and lifetime counters are added to before the pending value is cleared, and
		// the snapshot values taken afterwards become the base for the next calculation.
		CurrentInvestorTotal += InvestorsGainedOnRestart;
		LifeTimeInvestorsEarned += InvestorsGainedOnRestart;
		InvestorsGainedOnRestart = 0;

		LifeTimeEarningsAtLastReset = ClickerGameController.Instance.LifeTimeEarnings;

		LifeTimeInvestorsAtLastReset = LifeTimeInvestorsEarned;
	}

	/// <summary>
	/// Calculated the amount of investors the player gets for reseting based on total game earnings
	/// </summary>
	private void CalculateNewInvestors()
	{
		// At a cash total of 4 or less, the pending reward is cleared rather than estimated.
		if (ClickerGameController.Instance.CurrentCashTotal <= 4)
		{
			InvestorsGainedOnRestart = 0;
			return;
		}

		// Until a reset has recorded more than 3 lifetime shares, the running lifetime total is
		// used as the baseline instead.
		double investLeveler = (LifeTimeInvestorsAtLastReset <= 3) ? LifeTimeInvestorsEarned : LifeTimeInvestorsAtLastReset;

		// Core equation
		double squareRootPart = InvestorsMultiplier * Math.Sqrt(ClickerGameController.Instance.LifeTimeEarnings / InvestorsScalar);

		// Number of additional total investors
		double newTotalInvestors = squareRootPart - investLeveler;

		// Restrict values greater than this proportion of the current total : linear
		double linearInvestors = LinearProportion * investLeveler;

		// When we continue in the linear regime, we refine the precision of the estimation
		// because (despite the proportion), the new estimation might make us jump above the linear regime
		if (newTotalInvestors < linearInvestors)
		{
			// This is the lifetime earnings at which the square-root curve reaches 1.1 times the
			// baseline. With a baseline of 1500 it is 10^13 times 11 squared, which is about
			// 1.21e15.
			double requiredLifeTimeEarnings = InvestorsScalar
				* Mathd.Square((1 + LinearProportion) * investLeveler / InvestorsMultiplier);

			double earningsToGetInvestors = requiredLifeTimeEarnings - LifeTimeEarningsAtLastReset;

			// If earnings at the last reset already exceed the required amount, the divisor is
			// zero or negative and the progress becomes infinite, NaN or negative.
			double earningsProgress = (ClickerGameController.Instance.LifeTimeEarnings - LifeTimeEarningsAtLastReset) / earningsToGetInvestors;

			double proportionalIncrease = Mathd.Lerp(0, linearInvestors, earningsProgress);

			newTotalInvestors = Math.Max(newTotalInvestors, proportionalIncrease);
		}

		// Each unlocked game adds humansAwardedPerRoom shares on top of the curve.
		newTotalInvestors += LevelUpObjectManager.Instance.GamesUnlocked * humansAwardedPerRoom;

		// The pending reward only grows between resets. A lower estimate never reduces it, and
		// only the cash guard above or a reset clears it.
		InvestorsGainedOnRestart = Math.Max(InvestorsGainedOnRestart, newTotalInvestors);
	}

	/// <summary>
	/// Adds a passed shares bonus to InvestorsBank
	/// </summary>
	public void AddSharesBonus(double shares)
	{
		ClickerAnalytics.Instance.ReportCurrencyGained(shares, "SHARE", "Mutants");
		CurrentInvestorTotal += shares;
		LifeTimeInvestorsEarned += shares;

		if (onSharesAdded != null)
		{
			onSharesAdded();
		}
	}

	private void UpdateDisplay()
	{

	}

	/// <summary>
	/// Removes investors from InvestorBank if enough is available
	/// </summary>
	public bool RemoveInvestors(double value)
	{
		// When the balance is short, nothing changes and no event fires.
		if (CurrentInvestorTotal >= value)
		{
			CurrentInvestorTotal -= value;

			if (onSharesRemoved != null)
			{
				onSharesRemoved();
			}

			return true;
		}

		return false;
	}

	/// <summary>
	/// Add to our modifier bonus from the given upgrade
	/// Same with Sector Gold Bonus
	/// </summary>
	public void UpgradeInvestorBonus(IListItem upgrade)
	{
		// Bonus is additive, so each upgrade's Reward adds to the multiplier used in
		// InvestorModifier.
		Bonus += upgrade.Reward;

		// Will update income and costs
		LevelUpObjectManager.Instance.ForceCellUpdates();
	}

	public void SetCellsToShow()
	{
		if (listController != null && listController.Items != null)
		{
			int cellsToShow = cellAmountToShow;
			List<IListItem> items = listController.Items;
			if (items != null)
			{
				for (int i = 0; i < items.Count; i++)
				{
					if (items[i] is DCListObjectController)
					{
						DCListObjectController item = items[i] as DCListObjectController;

						// Only the first cellAmountToShow unpurchased items, in list order, are
						// shown. Purchased items are always hidden.
						if (!item.IsPurchased && cellsToShow > 0)
						{
							item.CanBeShown = true;
							cellsToShow--;
						}
						else
						{
							item.CanBeShown = false;
						}
					}
				}
			}
		}
	}
}
