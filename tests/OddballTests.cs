using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class OddballTests : SceneTest
{
	private static OddballManager Manager
	{
		get { return OddballManager.Instance; }
	}

	private static LevelupObjectController Room(int index)
	{
		return LevelUpObjectManager.Instance.Controllers[index];
	}

	private static Oddball Named(string key)
	{
		return Manager.Oddballs.Find(o => o.Key == key);
	}

	private static void OnlyPrize(string proportion)
	{
		List<object> rows = new List<object>();
		foreach (string name in new[] { "DuplicateOddballCoinProportion", "DuplicateOddballMutantProportion", "DuplicateOddballGoldProportion" })
		{
			rows.Add(new Dictionary<string, object> { { "Setting", name }, { "Value", name == proportion ? 1 : 0 } });
		}
		Manager.SetupOddballSettings(rows);
	}

	[Fact]
	public void AnOwnedOddballShowsInItsPurchasedRoomAndRaisesItsIncome()
	{
		LevelupObjectController room = Room(0);
		room.IsPurchased = true;
		Run(0.2f);
		double income = room.IncomePerSecond;
		Assert.Null(room.GetComponentInChildren<CharacterBuilder>());

		Manager.AddOddball(Named("Gerald"));
		CharacterBuilder rig = room.GetComponentInChildren<CharacterBuilder>();
		Assert.Equal("Gerald_head", rig.Nodes[0].GetComponent<SpriteRenderer>().sprite.name);
		Assert.False(rig.Nodes[2].gameObject.activeSelf);
		Run(2f);
		Assert.True(rig.GetComponent<Animation>().isPlaying);
		Assert.NotNull(rig.GetComponent<Animation>().GetClip("Gerald_idle"));
		Assert.Equal(income * 1.1, room.IncomePerSecond, 6);
		Assert.Equal(Room(1).BaseIncomePerSecond, Room(1).IncomePerSecond);

		room.IsPurchased = false;
		Run(0.2f);
		Assert.Null(room.GetComponentInChildren<CharacterBuilder>());
		Assert.Equal(income, room.IncomePerSecond);
		room.IsPurchased = true;
		Run(0.2f);
		Assert.NotNull(room.GetComponentInChildren<CharacterBuilder>());
	}

	[Fact]
	public void TheDrawTakesOnlyOddballsWithDataFromPurchasedCasinosByTheirProportions()
	{
		Assert.Equal(new[] { "Gerald", "Mabel", "Spike", "Oddball3" }, Manager.Oddballs.Select(o => o.Key));
		Assert.Null(Manager.GetRandomOddball());

		Room(1).IsPurchased = true;
		List<string> draws = Enumerable.Range(0, 200).Select(i => Manager.GetRandomOddball().Key).ToList();
		Assert.Equal(new[] { "Gerald", "Mabel" }, draws.Distinct().OrderBy(k => k));
		Assert.True(draws.Count(k => k == "Gerald") > draws.Count(k => k == "Mabel"));

		Room(3).IsPurchased = true;
		draws = Enumerable.Range(0, 200).Select(i => Manager.GetRandomOddball().Key).ToList();
		Assert.Contains("Spike", draws);
		Assert.DoesNotContain("Oddball3", draws);
	}

	[Fact]
	public void ADuplicatesRewardWaitsAndIsPaidOnce()
	{
		int told = 0;
		Manager.OnOddballAdded += o => told++;
		Manager.AddOddball(Named("Mabel"));
		Manager.AddOddball(Named("Mabel"));
		int owned, total;
		Manager.GetUniqueOddballCount(out owned, out total);
		Assert.Equal(new[] { 2, 1, 3 }, new[] { told, owned, total });

		OnlyPrize("DuplicateOddballGoldProportion");
		Manager.GenerateOddballDuplicateReward();
		Assert.Equal(10, Manager.PendingGoldReward);
		Assert.Equal(0, Game.CurrentGoldTotal);
		Manager.CommitPendingRewards();
		Manager.CommitPendingRewards();
		Assert.Equal(10, Game.CurrentGoldTotal);
		Assert.Equal(0, Manager.PendingGoldReward);

		OnlyPrize("DuplicateOddballMutantProportion");
		Manager.GenerateOddballDuplicateReward();
		Manager.CommitPendingRewards();
		Assert.Equal(1, InvestorManager.Instance.CurrentInvestorTotal);

		Room(0).IsPurchased = true;
		OnlyPrize("DuplicateOddballCoinProportion");
		Manager.GenerateOddballDuplicateReward();
		Assert.Equal(15 * Room(0).IncomePerSecond, Manager.PendingCoinReward, 6);
		Assert.True(Manager.PendingCoinReward > 0);
		Manager.CommitPendingRewards();
		Assert.Equal(15 * Room(0).IncomePerSecond, Game.CurrentCashTotal, 6);
	}

	[Fact]
	public void CountsSpinsAndPendingRewardsAreSavedByKeyAndLoadingPaysTheRewards()
	{
		Manager.AddOddball(Named("Spike"));
		Manager.AddOddball(Named("Spike"));
		TutorialManager.Instance.StartTutorial(Tutorial.TutorialType.Presents);
		TutorialManager.Instance.StartTutorial(Tutorial.TutorialType.UnlockSpace);
		TutorialManager.Instance.StopTutorial(Tutorial.TutorialType.UnlockSpace);
		Assert.Equal(1, Manager.NumFreeSpins);
		OnlyPrize("DuplicateOddballGoldProportion");
		Manager.GenerateOddballDuplicateReward();
		Assert.Equal(new[] { "Gerald", "Mabel", "Spike" }, ((Dictionary<string, object>)Manager.ToDictionary()["OddballsOwned"]).Keys.OrderBy(k => k));
		Game.SaveData(false);
		Rebuild();

		Assert.Equal(new[] { 0, 0, 2, 0 }, Manager.Oddballs.Select(o => o.NumOwned));
		Assert.Equal(1, Manager.NumFreeSpins);
		Assert.Equal(10, Game.CurrentGoldTotal);
		Assert.Equal(0, Manager.PendingGoldReward);
		Manager.UseFreeSpin();
		Manager.UseFreeSpin();
		Assert.Equal(0, Manager.NumFreeSpins);

		Manager.FromDictionary(new Dictionary<string, object> { { "OddballsOwned", new Dictionary<string, object> { { "Mabel", 3L } } } });
		Assert.Equal(new[] { 0, 3, 2, 0 }, Manager.Oddballs.Select(o => o.NumOwned));
		Assert.Equal(10, Game.CurrentGoldTotal);
	}

	[Fact]
	public void TheCharacterPoolFindsDefinitionsByLocatorAndByEnvironment()
	{
		CharacterPool pool = CharacterPool.Instance;
		pool.Initialise();
		pool.Initialise();

		Assert.Equal("env01_room02_locator01", pool.GetResource(0, 1, 1).CharacterDefinition.name);
		Assert.Equal(1, pool.GetResource(1, 0, 1).CharacterDefinition.Environment);
		Assert.Null(pool.GetResource(0, 2, 1));
		Assert.Equal(new[] { "env01_room01_locator01", "env01_room02_locator01" }, pool.GetResource(0).Select(v => v.CharacterDefinition.name));
		Assert.Empty(pool.GetResource(5));
		Assert.Null(pool.GetResource(6));
		Assert.Null(pool.GetResource(-1));
	}
}
