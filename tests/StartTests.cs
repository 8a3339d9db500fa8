using System.IO;
using System.Linq;
using Xunit;

public class StartTests : SceneTest
{
	[Fact]
	public void TheSceneRunsAndItsTotalsSurviveASaveAndLoad()
	{
		Run(3f);
		DCListController investors = InvestorManager.Instance.listController;
		Assert.Equal(new[] { "Investor01", "Investor02", "Investor03", "Investor04" }, investors.ListItems.Select(item => item.ObjectId));
		Assert.Equal(new[] { "Investor01", "Investor02", "Investor03" }, investors.Items.Select(item => item.ObjectId));

		Game.AddCash(1500, false);
		Game.AddGold(7);
		Game.SaveData(false);
		Rebuild();

		Assert.Equal(1500, Game.CurrentCashTotal);
		Assert.Equal(1500, Game.LifeTimeEarnings);
		Assert.Equal(7, Game.CurrentGoldTotal);
	}

	[Fact]
	public void AnEmptyProfileStartsANewGame()
	{
		File.WriteAllText(ProfilePath, "");
		Rebuild();

		Assert.Equal(SettingsManager.Instance.StartingInvestorBonus, InvestorManager.Instance.Bonus);
		Assert.Equal(0, Game.CurrentCashTotal);
	}
}
