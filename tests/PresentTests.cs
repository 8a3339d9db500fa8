using System;
using System.Collections.Generic;
using System.Linq;
using ClickerGame;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class PresentTests : SceneTest
{
	private static LevelupObjectController Level(int index)
	{
		return LevelUpObjectManager.Instance.Controllers[index];
	}

	private static Sector Sector0
	{
		get { return Level(0).GetComponent<Room>().Sector; }
	}

	private static void Complete(Tutorial.TutorialType type)
	{
		TutorialManager.Instance.StartTutorial(type);
		TutorialManager.Instance.StopTutorial(type);
	}

	private static void Data(params object[] rows)
	{
		List<object> list = new List<object>();
		for (int i = 0; i < rows.Length; i += 2)
		{
			list.Add(new Dictionary<string, object> { { "Fairie", rows[i] }, { "Value", rows[i + 1] } });
		}
		FairieManager.Instance.LoadFromParse(list);
	}

	private static FairiePresent[] Presents(Sector sector)
	{
		return sector.PresentLocator.GetComponentsInChildren<FairiePresent>();
	}

	private static void TapNext()
	{
		FairiePresent present = Presents(Sector0).Single();
		Run(present.TimeToSpawn + Step);
		present.OnTapPrize();
		Run(0.6f);
	}

	private static void Nuf()
	{
		for (int i = 0; i < 6; ++i)
		{
			FairieManager.Instance.CreatePresentForNUF();
		}
	}

	private static IVIPresent Drone
	{
		get { return Object.FindObjectOfType<IVIPresent>(); }
	}

	[Fact]
	public void ATappedPresentPaysCash()
	{
		Complete(Tutorial.TutorialType.Presents);
		Level(0).IsPurchased = true;
		Run(Step);
		FairiePresent present = Presents(Sector0).Single();
		Assert.False(present.Visuals.activeSelf);

		Run(present.TimeToSpawn + 1f);
		Assert.True(present.Visuals.activeSelf);
		Assert.NotEqual(0f, ((RectTransform)present.transform).anchorMin.x);

		present.OnTapPrize();
		double cash = Game.CurrentCashTotal;
		Assert.Equal(LevelUpObjectManager.Instance.TotalValuePerSecondForAllGames() * 0.1, cash, 5);
		Assert.True(SoundManager.Instance.IsPlaying(ClickerSound.critterKill));
		Assert.Equal(1, Achievements.AchievementManager.Instance.CreaturesSquashed);
		Assert.True(TutorialManager.Instance.IsInProgress(Tutorial.TutorialType.Presents2));
		Text text = Sector0.PresentParticlesContainer.GetComponentInChildren<Text>();
		Assert.Equal("+ 1", text.text);
		Assert.True(text.rectTransform.position.x - text.rectTransform.sizeDelta.x / 2 >= 0f);
		Run(0.6f);
		Assert.True(present == null);

		Run(Game.SaveInterval);
		Rebuild();
		Assert.Equal(cash, Game.CurrentCashTotal, 5);
	}

	[Fact]
	public void ThePrizeDrawHoldsOnlyWhatIsUnlocked()
	{
		Data("CashPrizePercent", 0, "SharePrizePercent", 1, "GoldPrizePercent", 1, "GoldGranted", 3);
		Complete(Tutorial.TutorialType.Presents);
		Level(0).IsPurchased = true;
		Run(Step);
		Complete(Tutorial.TutorialType.DoomsdayIntro);
		TapNext();
		Assert.True(Game.CurrentCashTotal > 0);

		Complete(Tutorial.TutorialType.UnlockSpace);
		Data("GoldPrizePercent", 0);
		TapNext();
		Assert.Equal(1, Game.CurrentGoldTotal);
		Assert.True(Game.HasFreeFairyGold);
		Assert.True(TutorialManager.Instance.IsInProgress(Tutorial.TutorialType.UnlockShop));
		Assert.Equal(0, InvestorManager.Instance.CurrentInvestorTotal);

		Data("SharePrizePercent", 0, "GoldPrizePercent", 1);
		TapNext();
		Assert.Equal(1, InvestorManager.Instance.CurrentInvestorTotal);
		TapNext();
		Assert.Equal(4, Game.CurrentGoldTotal);
	}

	[Fact]
	public void EachSectorHoldsAtMostItsCapUntilPresentsDie()
	{
		Complete(Tutorial.TutorialType.Presents);
		for (int i = 0; i < 6; ++i)
		{
			Level(i).IsPurchased = true;
		}
		Run(Step);
		Assert.Equal(2, Presents(Sector0).Length + Presents(Level(5).GetComponent<Room>().Sector).Length);

		Nuf();
		Assert.Equal(5, Presents(Sector0).Length);
		Run(Step);
		FairiePresent nuf = Presents(Sector0).Last();
		Assert.Same(Level(0), nuf.ObjectForPrize);
		Assert.True(nuf.Visuals.activeSelf);

		Run(11f);
		Assert.True(nuf == null);
		Nuf();
		Assert.Equal(5, Presents(Sector0).Length);
	}

	[Fact]
	public void TheDroneComesOnlyWhenEveryConditionHolds()
	{
		Complete(Tutorial.TutorialType.Presents);
		Level(0).IsPurchased = true;
		Game.LifeTimeResets = 1;
		Application.internetReachability = NetworkReachability.NotReachable;
		Run(Step);
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		AdBoostManager.Instance.SetExtraMultiplier(2, 1000f);
		TapNext();
		AdBoostManager.Instance.SetExtraMultiplier(1, 0f);
		Game.LifeTimeResets = 0;
		TapNext();
		Game.LifeTimeResets = 1;
		Game.IVIDroneNextSeen = DateTime.Now.AddHours(1);
		TapNext();

		Game.IVIDroneNextSeen = DateTime.Now;
		TapNext();
		Assert.True(Drone == null);
		Assert.True(AdvertisingManager.Instance.VideoAvailable);
		TapNext();
		Assert.True(Drone.Visuals.activeSelf);
		Rebuild();
		Assert.True(Game.IVIDroneNextSeen > DateTime.Now.AddHours(3.9));
	}

	[Fact]
	public void AWatchedVideoExplodesTheDroneElseItLeaves()
	{
		Data("IVIDroneMultiplierValue", 5, "IVIDroneMultiplierDurationSeconds", 20);
		Complete(Tutorial.TutorialType.Presents);
		Level(0).IsPurchased = true;
		Game.LifeTimeResets = 1;
		AdvertisingManager.Instance.CacheVideo();
		Run(Step);
		IVIPresent drone = Drone;
		Popup popup = IviPopup.Instance.Popup;
		Button[] buttons = popup.GetComponentsInChildren<Button>(true);

		drone.OnTapPrize();
		Assert.True(popup.IsOpen);
		buttons.Single(b => b.name == "Close").onClick.Invoke();
		Assert.False(popup.IsOpen);
		Run(14f);
		Assert.True(drone == null);
		Assert.False(SoundManager.Instance.IsPlaying(ClickerSound.droneFlying));

		Game.IVIDroneNextSeen = DateTime.Now;
		TapNext();
		drone = Drone;
		drone.OnTapPrize();
		buttons.Single(b => b.name == "Watch").onClick.Invoke();
		Run(AdvertisingManager.Instance.VideoLength + 2 * Step);
		Assert.Equal(5, AdBoostManager.Instance.ExtraMultiplier);
		Assert.True(SoundManager.Instance.IsPlaying(ClickerSound.droneExplode));
		drone.EnableDeathParticles();
		Assert.Equal("UltraMega SuperCharger!", Sector0.PresentParticlesContainer.GetComponentsInChildren<Text>().Last().text);
		Run(0.6f);
		Assert.True(drone == null);
		Run(20f);
		Assert.Equal(1, AdBoostManager.Instance.ExtraMultiplier);

		Game.IVIDroneNextSeen = DateTime.Now;
		AdvertisingManager.Instance.CacheVideo();
		TapNext();
		drone = Drone;
		AdvertisingManager.Instance.ShowVideo(null);
		Run(14f);
		Assert.True(drone == null);
	}
}
