/*
 * Checks the oddballs: the rig a purchased room shows, the weighted random draw, duplicate rewards
 * that wait until they are committed, saving counts by key, and the character pool lookups. Wallet
 * lists cash, mutants and gold in that fixed order, so a reward's index in the rewards array names
 * its currency. Save and load go through the JSON profile at ProfilePath and are checked by
 * parsing it with MiniJSON.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Facebook.MiniJSON;
using UnityEngine;
using UnityEngine.UI;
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
		// Single throws if no oddball, or more than one, has the key.
		return Manager.Oddballs.Single(o => o.Key == key);
	}

	private static SpriteRenderer Node(CharacterBuilder rig, string name)
	{
		return rig.Nodes.Single(n => n.name == name).GetComponent<SpriteRenderer>();
	}

	private static double[] Wallet()
	{
		return new[] { Game.CurrentCashTotal, InvestorManager.Instance.CurrentInvestorTotal, Game.CurrentGoldTotal };
	}

	[Fact]
	public void APurchasedRoomShowsItsOddballsRigAndItsPerkRaisesTheRoomsIncome()
	{
		CharacterBuilder rig = Room(0).GetComponentInChildren<CharacterBuilder>();
		Assert.Equal("OddballRig(Clone)", rig.name);
		Assert.Equal("Gerald_head", Node(rig, "Head").sprite.name);
		Assert.Equal("Gerald_body", Node(rig, "Body").sprite.name);
		Assert.False(Node(rig, "Hat").gameObject.activeSelf);
		// The rig draws at sorting order 100, and the hat node is hidden for Gerald.
		Assert.Equal(100, Node(rig, "Head").sortingOrder);
		Run(1f);
		Animation animation = rig.GetComponent<Animation>();
		Assert.True(animation.isPlaying);
		Assert.NotNull(animation.GetClip("Gerald_idle"));

		Assert.Equal("11.00", Room(0).IncomeText.text);
		Assert.Null(Room(1).GetComponentInChildren<CharacterBuilder>());
		// Only room 0 has an oddball, so room 1 has no rig; the expected incomes are 11.00 for
		// room 0 and 20.00 for room 1.
		Assert.Equal("20.00", Room(1).IncomeText.text);
	}

	[Fact]
	public void TheDrawTakesOnlyValidOddballsOfPurchasedCasinosByTheirProportions()
	{
		Assert.Equal(new[] { "Gerald", "Mabel", "Spike", "Oddball3" }, Manager.Oddballs.Select(o => o.Key));
		List<string> draws = Enumerable.Range(0, 400).Select(i => Manager.GetRandomOddball().Key).ToList();
		Assert.Equal(new[] { "Gerald", "Mabel" }, draws.Distinct().OrderBy(k => k));
		// Of 400 draws, only Gerald and Mabel appear, and Gerald must make up 55% to 70% of them.
		Assert.InRange(draws.Count(k => k == "Gerald"), 220, 280);
	}

	[Fact]
	public void ADuplicatesRewardWaitsAndIsPaidOnceOnCommit()
	{
		Manager.AddOddball(Named("Gerald"));
		Manager.AddOddball(Named("Gerald"));
		int owned, total;
		Manager.GetUniqueOddballCount(out owned, out total);
		// Two Gerald adds give NumOwned 2 but one unique oddball, out of a total of 3.
		Assert.Equal(new[] { 2, 1, 3 }, new[] { Named("Gerald").NumOwned, owned, total });

		double[] before = Wallet();
		// Indexed like Wallet: 15 seconds of total income in cash, 1 mutant, or 10 gold.
		double[] rewards = { LevelUpObjectManager.Instance.TotalValuePerSecondForAllGames() * 15, 1, 10 };
		Manager.GenerateOddballDuplicateReward();
		Assert.Equal(before, Wallet());
		Manager.CommitPendingRewards();
		// Generating a reward pays nothing; committing twice pays it once, in exactly one
		// currency.
		Manager.CommitPendingRewards();
		double[] gains = Wallet().Select((value, k) => value - before[k]).ToArray();
		int kind = Array.FindIndex(gains, gain => gain > 0);
		Assert.Single(gains, gain => gain > 0);
		Assert.Equal(rewards[kind], gains[kind], 4);
	}

	[Fact]
	public void CountsAndSpinsAreSavedByKeyAndALoadPaysThePendingRewardsOnce()
	{
		RelaunchWith("{\"OddballData\":{\"OddballsOwned\":{\"Spike\":2,\"Mabel\":3},\"NumFreeSpins\":2,\"PendingGoldReward\":10}}");
		// Counts are loaded by key into list order, and the pending 10 gold is paid on load.
		Assert.Equal(new[] { 0, 3, 2, 0 }, Manager.Oddballs.Select(o => o.NumOwned));
		Assert.Equal(10, Game.CurrentGoldTotal);
		Manager.AddOddball(Named("Gerald"));
		for (int i = 0; i < 3; ++i)
		{
			// Three uses with two spins bottom out at 0.
			Manager.UseFreeSpin();
		}
		Assert.Equal(0, Manager.NumFreeSpins);

		FairiePresent present = Room(0).GetComponent<Room>().Sector.PresentLocator.GetComponentInChildren<FairiePresent>();
		Run(present.TimeToSpawn + Step);
		Click(present.GetComponent<Button>());
		Run(Game.SaveInterval);
		Dictionary<string, object> saved = (Dictionary<string, object>)((Dictionary<string, object>)Json.Deserialize(File.ReadAllText(ProfilePath)))["OddballData"];
		// Only oddballs with a count are saved; Oddball3, which has none, is absent.
		Assert.Equal(new[] { "Gerald", "Mabel", "Spike" }, ((Dictionary<string, object>)saved["OddballsOwned"]).Keys.OrderBy(k => k));

		Relaunch();
		Assert.Equal(new[] { 1, 3, 2, 0 }, Manager.Oddballs.Select(o => o.NumOwned));
		Assert.Equal(0, Manager.NumFreeSpins);
		// The pending gold is not paid a second time after the relaunch.
		Assert.Equal(10, Game.CurrentGoldTotal);
	}

	[Fact]
	public void TheCharacterPoolFindsDefinitionsByLocatorNameAndByEnvironment()
	{
		CharacterPool pool = CharacterPool.Instance;
		pool.Initialise();
		// A second Initialise must not duplicate entries.
		pool.Initialise();
		// Environment and room indices are zero-based, so (0, 1, 1) names env01_room02_locator01.
		Assert.Equal("env01_room02_locator01", pool.GetResource(0, 1, 1).CharacterDefinition.name);
		Assert.Equal("env02_room01_locator01", pool.GetResource(1, 0, 1).CharacterDefinition.name);
		Assert.Null(pool.GetResource(0, 2, 1));
		Assert.Equal(new[] { "env01_room01_locator01", "env01_room02_locator01" }, pool.GetResource(0).Select(v => v.CharacterDefinition.name));
		// Environment 5 exists but holds no characters, while 6 and -1 give null.
		Assert.Empty(pool.GetResource(5));
		Assert.Null(pool.GetResource(6));
		Assert.Null(pool.GetResource(-1));
	}
}
