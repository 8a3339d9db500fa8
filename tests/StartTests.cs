/*
 * Checks the default scene right after start, that the investor list follows the data file's
 * order, and that an empty profile starts a new game.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using Xunit;

public class StartTests : SceneTest
{
	[Fact]
	public void TheFirstRoomPaysItsIncomeEveryFrameAndTheInvestorListHoldsTheData()
	{
		LevelupObjectController room = LevelUpObjectManager.Instance.Controllers.Single(controller => controller.name == "Room00");
		double cash = Game.CurrentCashTotal;
		Run(3f);
		// The scene's 10 a second and the 10% perk of the room's resident oddball.
		Assert.Equal("11.00", room.IncomeText.text);
		// Cash grows by the income per second times the three seconds run, to three decimals.
		Assert.Equal(cash + room.IncomePerSecond * 3, Game.CurrentCashTotal, 3);

		using JsonDocument data = JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "GameData.json")));
		string[] rows = data.RootElement.GetProperty("Investors").EnumerateArray().Select(row => row.GetProperty("ObjectId").GetString()).ToArray();
		Assert.Equal(rows, InvestorManager.Instance.listController.ListItems.Select(item => item.ObjectId));
	}

	[Fact]
	public void AnEmptyProfileStartsANewGame()
	{
		// An empty profile gives the starting investor bonus, no investors and no resets.
		RelaunchWith("");
		Assert.Equal(SettingsManager.Instance.StartingInvestorBonus, InvestorManager.Instance.Bonus);
		Assert.Equal(0, InvestorManager.Instance.CurrentInvestorTotal);
		Assert.Equal(0, Game.LifeTimeResets);
	}
}
