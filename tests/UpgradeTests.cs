/*
 * Buys room upgrades and shop items through their HUD lists and checks Room00's income,
 * persistence across a save and relaunch, and which purchases a doomsday takes back. Buy always
 * takes the first unpurchased cell of a list, so repeated calls buy in list order. After a
 * doomsday the room upgrades can be bought again, and the first one doubles the reset income.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class UpgradeTests : SceneTest
{
	private static LevelupObjectController Room00
	{
		get { return LevelUpObjectManager.Instance.Controllers[0]; }
	}

	private static void Buy(DCListController list)
	{
		// The first unpurchased cell, so repeated calls go down the list.
		Click(ButtonOf((Component)list.Items.First(cell => !cell.IsPurchased), "Buy"));
	}

	[Fact]
	public void ARoomUpgradeDoublesItsRoomsIncome()
	{
		RelaunchWith("{\"CurrentCashTotal\":150}");
		double income = Room00.IncomePerSecond;
		Click(Hud("Perks"));
		Buy(UpgradesManager.Instance.listController);
		Run(0.5f);

		Assert.Equal(2 * income, Room00.IncomePerSecond);
		Assert.Equal(ClickerHelpers.PrettyPrintDouble(2 * income, 2, true), Room00.IncomeText.text);
		// The Perks toggle no longer shows as ready after the purchase.
		Assert.False(((DCToggle)Hud("Perks")).ReadyEnabled);
	}

	[Fact]
	public void UpgradesLastButADoomsdayTakesTheRoomUpgradesBackAndLeavesTheGoldOnes()
	{
		// Enough cash for the three room upgrades and gold for the first shop item.
		RelaunchWith("{\"CurrentCashTotal\":11500,\"CurrentGoldTotal\":30,\"LifeTimeEarnings\":3e13}");
		double income = Room00.IncomePerSecond;
		RoomPerksController perks = PopupManager.Instance.Get("Perks").GetComponent<RoomPerksController>();
		Click(Hud("Perks"));
		for (int i = 0; i < 3; ++i)
		{
			Buy(UpgradesManager.Instance.listController);
		}
		// With every room upgrade bought, the panel swaps its list for the all-purchased
		// container.
		Assert.True(perks.AllPerksPurchaseContainer.activeSelf);
		Assert.False(perks.PerksContainer.activeSelf);
		Click(Hud("Shop"));
		Buy(ShopManager.Instance.listController);
		Assert.Equal(4 * income, Room00.IncomePerSecond);

		// Running one save interval saves the profile before the relaunch.
		Run(Game.SaveInterval);
		Relaunch();
		Assert.Equal(4 * income, Room00.IncomePerSecond);

		Click(Hud("Investors"));
		DoomsdayScreenController doomsday = PopupManager.Instance.Get("Investors").GetComponent<DoomsdayScreenController>();
		Click(ButtonOf(doomsday, "RedButton"));
		Click(ButtonOf(doomsday, "RedButton"));
		// The doomsday clears all three room upgrades but keeps the gold shop item.
		Assert.Equal(new[] { false, false, false }, UpgradesManager.Instance.listController.ListItems.Select(item => item.IsPurchased));
		Assert.True(ShopManager.Instance.listController.ListItems[0].IsPurchased);

		double reset = Room00.IncomePerSecond;
		Run(1f);
		Click(Hud("Perks"));
		Buy(UpgradesManager.Instance.listController);
		Assert.Equal(2 * reset, Room00.IncomePerSecond);
	}
}
