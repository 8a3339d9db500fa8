/*
 * Tests the investor shares: the sell-shares dialog and the reset it triggers, how pending shares
 * are computed, and the upgrade cells bought with mutants. Cells reads the investor list's items
 * in display order, and Answer presses a named button on the shared popup dialog. Upgrades bought
 * before a save must survive a relaunch.
 */
using System.Linq;
using Xunit;

public class InvestorTests : SceneTest
{
	/// <summary>
	/// Unclosed JSON: callers finish it with "}" or with an InvestorData object.
	/// </summary>
	private const string Earned = "{\"LifeTimeEarnings\":4e13,\"CurrentCashTotal\":100";

	private static InvestorManager Investors
	{
		get { return InvestorManager.Instance; }
	}

	private static DoomsdayScreenController Doomsday
	{
		get { return PopupManager.Instance.Get("Investors").GetComponent<DoomsdayScreenController>(); }
	}

	private static DCInvestorObjectController[] Cells
	{
		get { return Investors.listController.Items.Cast<DCInvestorObjectController>().ToArray(); }
	}

	private static void SellShares()
	{
		Click(ButtonOf(Doomsday, "SellShares"));
	}

	private static void Answer(string button)
	{
		Click(ButtonOf(PopupDialog.Instance, button));
	}

	private static void Buy(DCInvestorObjectController cell)
	{
		Click(ButtonOf(cell, "Buy"));
	}

	[Fact]
	public void SellingTheSharesAwardsThePendingInvestorsAndStartsOver()
	{
		RelaunchWith(Earned + "}");
		Click(Hud("Investors"));
		SellShares();
		Assert.StartsWith("You are about to gain 301.00 shares.", PopupDialog.Instance.Description.text);
		// At 4e13 lifetime earnings the dialog offers 301 shares and a 602% rise in profits, twice
		// the share count.
		Assert.Equal("Claiming will increase your profits by 602%", PopupDialog.Instance.Sections.text);
		Answer("Yes");

		Assert.Equal(301, Investors.CurrentInvestorTotal, 6);
		Assert.Equal(1, Game.LifeTimeResets);
		// The reset zeroes cash, so after one frame the cash equals one Step of the total income.
		Assert.Equal(LevelUpObjectManager.Instance.TotalValuePerSecondForAllGames() * Step, Game.CurrentCashTotal, 6);
		Assert.Contains("ReportShareClaim", ClickerAnalytics.Instance.Events);
	}

	[Fact]
	public void PendingInvestorsFollowTheEarningsCurvePlusTheRoomsThenTheLinearRegimeAfterAReset()
	{
		RelaunchWith("{\"LifeTimeEarnings\":1e13,\"CurrentCashTotal\":2,\"InvestorData\":{\"InvestorsGainedOnRestart\":500}}");
		// The saved pending count of 500 is not taken on load; the value reads 0 until it is
		// recomputed.
		Assert.Equal(0, Investors.InvestorsGainedOnRestart);
		Run(2 * Step);
		// 1e13 earnings give 150 shares from the curve plus 1 for the rooms.
		Assert.Equal(150 + 1, Investors.InvestorsGainedOnRestart, 6);

		// Shares from presents put the baseline above the curve: a linear part of the way to 1.1
		// times the baseline (1.21e15 earnings) is pending.
		RelaunchWith("{\"LifeTimeEarnings\":6.1e14,\"CurrentCashTotal\":100,\"LifeTimeResets\":1,\"InvestorData\":{\"CurrentInvestorTotal\":1500,\"LifeTimeInvestorsEarned\":1500,\"LifeTimeEarningsAtLastReset\":1e13,\"LifeTimeInvestorsAtLastReset\":1500}}");
		Assert.Equal(75 + 1, Investors.InvestorsGainedOnRestart, 6);
	}

	[Fact]
	public void TheDialogAsksToWaitBelowFiveSharesOrAQuarterOfTheMutantsAndNoChangesNothing()
	{
		Run(1f);
		Click(Hud("Investors"));
		SellShares();
		// The default profile is below 5 pending shares, so the dialog asks to wait and hides the
		// sections line.
		Assert.StartsWith("You should wait until you gain atleast 5 shares", PopupDialog.Instance.Description.text);
		Assert.False(PopupDialog.Instance.Sections.gameObject.activeSelf);
		Answer("No");

		RelaunchWith(Earned + ",\"InvestorData\":{\"CurrentInvestorTotal\":2000}}");
		Click(Hud("Investors"));
		SellShares();
		// 301 pending shares is under 25% of 2000 (500), so the dialog asks to wait.
		Assert.StartsWith("You should wait until you gain at least 25%", PopupDialog.Instance.Description.text);
		Answer("No");

		Assert.False(PopupDialog.Instance.gameObject.activeSelf);
		Assert.Equal(2000, Investors.CurrentInvestorTotal);
		Assert.Equal(0, Game.LifeTimeResets);
		// Answering No resets nothing, and cash keeps growing from 100.
		Assert.True(Game.CurrentCashTotal > 100);
	}

	[Fact]
	public void AnUpgradeUnlocksAtFourTimesItsPriceAndItsPurchaseRaisesTheBonus()
	{
		RelaunchWith("{\"InvestorData\":{\"CurrentInvestorTotal\":39}}");
		Click(Hud("Investors"));
		// The first upgrade costs 10 and unlocks at 40 mutants, so at 39 it stays locked and the
		// purchase does nothing.
		Assert.True(Cells[0].Locked.activeSelf);
		Assert.Equal("40", Cells[0].LockedCost.text);
		Buy(Cells[0]);
		Assert.Equal(39, Investors.CurrentInvestorTotal);

		RelaunchWith("{\"InvestorData\":{\"CurrentInvestorTotal\":40}}");
		Click(Hud("Investors"));
		Assert.False(Cells[0].Locked.activeSelf);
		Buy(Cells[0]);

		// Buying at 40 spends 10 mutants, adds 1 to the bonus, and the cell moves on to the next
		// upgrade.
		Assert.Equal(30, Investors.CurrentInvestorTotal);
		Assert.Equal(SettingsManager.Instance.StartingInvestorBonus + 1, Investors.Bonus);
		Assert.Equal("Current Mutants: 30", Doomsday.MutationHeader.text);
		Assert.Equal("Investor04", Cells[0].ObjectId);
		Assert.Equal("investor04", Cells[0].IconImage.sprite.name);
	}

	[Fact]
	public void ACellWithNothingLeftHidesAndTheBoughtUpgradesComeBackAfterARelaunch()
	{
		RelaunchWith("{\"InvestorData\":{\"CurrentInvestorTotal\":10000}}");
		Click(Hud("Investors"));
		Buy(Cells[0]);
		Buy(Cells[0]);
		// Two purchases, costing 10 and 1000, empty the first cell, which then hides.
		Assert.False(Cells[0].gameObject.activeSelf);

		// Waits one save interval so the purchases are written to the profile before the relaunch.
		Run(Game.SaveInterval);
		Relaunch();
		Assert.Equal(10000 - 10 - 1000, Investors.CurrentInvestorTotal);
		Assert.Equal(SettingsManager.Instance.StartingInvestorBonus + 1 + 5, Investors.Bonus);
		// After the relaunch, the emptied cell has no ObjectId.
		Assert.Equal(new[] { "Investor02", "Investor03", null }, Cells.Select(cell => cell.ObjectId));
	}
}
