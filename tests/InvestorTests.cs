using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class InvestorTests : SceneTest
{
	private static InvestorManager Investors
	{
		get { return InvestorManager.Instance; }
	}

	private static DCInvestorObjectController[] Cells
	{
		get { return Investors.listController.Items.Cast<DCInvestorObjectController>().ToArray(); }
	}

	private static string[] Shown
	{
		get { return Cells.Where(cell => cell.gameObject.activeSelf).Select(cell => cell.ObjectId).ToArray(); }
	}

	private static void Press(Component parent, string name)
	{
		parent.GetComponentsInChildren<Button>(true).First(button => button.name == name).onClick.Invoke();
	}

	private static void OpenInvestors()
	{
		Game._clickerUIController.Buttons[0].Button.isOn = true;
	}

	private static void SellShares(string answer)
	{
		Press(PopupManager.Instance.Get("Investors"), "SellShares");
		Assert.True(PopupDialog.Instance.gameObject.activeSelf);
		Press(PopupDialog.Instance, answer);
		Assert.False(PopupDialog.Instance.gameObject.activeSelf);
	}

	[Fact]
	public void EarningsGivePendingInvestorsThatTheDialogSells()
	{
		Game.AddCash(4e13, false);
		Run(Step);
		Assert.Equal(300, Investors.InvestorsGainedOnRestart);

		OpenInvestors();
		Press(PopupManager.Instance.Get("Investors"), "SellShares");
		Assert.StartsWith("You are about to gain 300.00 shares.", PopupDialog.Instance.Description.text);
		Assert.Equal("Claiming will increase your profits by 600%", PopupDialog.Instance.Sections.text);
		Press(PopupDialog.Instance, "Yes");
		Run(Step);

		Assert.Equal(300, Investors.CurrentInvestorTotal);
		Assert.Equal(0, Investors.InvestorsGainedOnRestart);
		Assert.Equal(0, Game.CurrentCashTotal);
		Assert.Equal(1, Game.LifeTimeResets);
		Assert.Contains("ReportShareClaim", ClickerAnalytics.Instance.Events);
	}

	[Fact]
	public void PendingInvestorsFollowTheCurveTheRoomsAndTheLinearRegime()
	{
		Game.AddCash(1e13, false);
		LevelUpObjectManager.Instance.Controllers[0].IsPurchased = true;
		Run(Step);
		Assert.Equal(151, Investors.InvestorsGainedOnRestart);

		Game.LifeTimeEarnings = 1e12;
		Run(Step);
		Assert.Equal(151, Investors.InvestorsGainedOnRestart);
		Game.LifeTimeEarnings = 1e13;

		Game.CurrentCashTotal = 4;
		Run(Step);
		Assert.Equal(0, Investors.InvestorsGainedOnRestart);

		// Shares from a present raise the baseline above the curve: after the reset only the
		// linear share of the way to 1.1 times the baseline is pending.
		Game.CurrentCashTotal = 10;
		Run(Step);
		Investors.AddSharesBonus(1349);
		Game.SharesSold();
		Assert.Equal(1500, Investors.LifeTimeInvestorsAtLastReset);
		Game.AddCash(6e14, false);
		Run(Step);
		Assert.Equal(75 + 1, Investors.InvestorsGainedOnRestart, 6);
	}

	[Fact]
	public void TheDialogWarnsBelowFiveSharesAndBelowAQuarterAndNoChangesNothing()
	{
		Game.CurrentCashTotal = 10;
		for (int i = 0; i < 5; ++i)
		{
			LevelUpObjectManager.Instance.Controllers[i].IsPurchased = true;
		}
		Run(Step);
		Assert.Equal(5, Investors.InvestorsGainedOnRestart);
		SellShares("No");
		Assert.StartsWith("You should wait until you gain atleast 5 shares", PopupDialog.Instance.Description.text);
		Assert.False(PopupDialog.Instance.Sections.gameObject.activeSelf);

		Investors.AddSharesBonus(400);
		Game.AddCash(9e13, false);
		Run(Step);
		Assert.Equal(55, Investors.InvestorsGainedOnRestart);
		SellShares("No");
		Assert.StartsWith("You should wait until you gain at least 25%", PopupDialog.Instance.Description.text);

		Assert.Equal(400, Investors.CurrentInvestorTotal);
		Assert.Equal(400, Investors.LifeTimeInvestorsEarned);
		Assert.Equal(0, Game.LifeTimeResets);
		Assert.Equal(9e13 + 10, Game.CurrentCashTotal);

		SellShares("Yes");
		Assert.Equal(455, Investors.CurrentInvestorTotal);
		Assert.Equal(1, Game.LifeTimeResets);
	}

	[Fact]
	public void UpgradesUnlockAtFourTimesThePriceAndABuyRaisesTheBonus()
	{
		OpenInvestors();
		DCInvestorObjectController first = Cells[0];
		Investors.AddSharesBonus(39);
		Run(Step);
		Assert.True(first.Locked.activeSelf);
		Assert.False(first.Unlocked.activeSelf);
		Assert.Equal("40", first.LockedCost.text);
		Assert.Equal("investor01", first.IconImage.sprite.name);
		Assert.False(first.PurchaseButton.interactable);
		Press(first, "Buy");
		Assert.False(Investors.RemoveInvestors(40));
		Assert.Equal(39, Investors.CurrentInvestorTotal);

		Investors.AddSharesBonus(1);
		Run(Step);
		Assert.False(first.Locked.activeSelf);
		Assert.True(first.PurchaseButton.interactable);
		Assert.False(Cells[1].PurchaseButton.interactable);
		Press(first, "Buy");

		Assert.Equal(30, Investors.CurrentInvestorTotal);
		Assert.Equal(SettingsManager.Instance.StartingInvestorBonus + 1, Investors.Bonus);
		Assert.Contains("ReportShareShopPurchase 1", ClickerAnalytics.Instance.Events);
		// PurchaseMade refreshes the open screen.
		Assert.Equal("Current Mutants: 30", PopupManager.Instance.Get("Investors").GetComponent<DoomsdayScreenController>().MutationHeader.text);
		Assert.Equal(new[] { "Investor04", "Investor02", "Investor03" }, Shown);
	}

	[Fact]
	public void ACellWithNothingLeftHidesAndALoadShowsOnlyTheFirstUnbought()
	{
		OpenInvestors();
		Investors.AddSharesBonus(1000);
		Run(Step);
		Press(Cells[0], "Buy");
		Run(Step);
		Press(Cells[1], "Buy");
		Assert.Equal(new[] { "Investor04", "Investor03" }, Shown);
		Game.SaveData(false);

		Player.Reset();
		Scene.Build();
		Investors.cellAmountToShow = 1;
		Run(Step);
		Assert.Equal(940, Investors.CurrentInvestorTotal);
		Assert.Equal(SettingsManager.Instance.StartingInvestorBonus + 3, Investors.Bonus);
		Assert.Equal(new[] { true, true, false, false }, Investors.listController.ListItems.Select(item => item.IsPurchased));
		Assert.Equal(new[] { "Investor03", "Investor04", null }, Cells.Select(cell => cell.ObjectId));
		Assert.Equal(new[] { "Investor03" }, Shown);
		Assert.Equal("investor03", Cells[0].IconImage.sprite.name);
	}
}
