/*
 * Drives the first room's timed present and the drone that can replace it, checking payouts,
 * particle texts, sounds and the drone's ad boost. Every helper re-reads its object from the
 * scene, because a tapped or expired present is destroyed and a new one spawned. Profiles start
 * from one lifetime reset, the state after a doomsday; tests append fields and close the brace.
 * The drone tests run in a fixed order: relaunch, tap a present, tap the drone, then act on its
 * popup.
 */
using System;
using System.Globalization;
using ClickerGame;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PresentTests : SceneTest
{
	/// <summary>
	/// Profile JSON with its closing brace left off so callers can append fields or just close it.
	/// </summary>
	private const string AfterDoomsday = "{\"LifeTimeResets\":1";

	/// <summary>
	/// The room index picks a controller from the manager's list; that room's sector owns the
	/// present, drone and particle locators.
	/// </summary>
	private static Sector SectorOf(int room)
	{
		return LevelUpObjectManager.Instance.Controllers[room].GetComponent<Room>().Sector;
	}

	private static FairiePresent Present
	{
		// Looked up on every access, since a held reference compares equal to null once its
		// present is destroyed.
		get { return SectorOf(0).PresentLocator.GetComponentInChildren<FairiePresent>(); }
	}

	private static IVIPresent Drone
	{
		get { return SectorOf(0).IviLocator.GetComponentInChildren<IVIPresent>(); }
	}

	private static AdvertisingManager Ads
	{
		get { return AdvertisingManager.Instance; }
	}

	private static Popup DronePopup
	{
		get { return IviPopup.Instance.Popup; }
	}

	private static string LastParticleText
	{
		get
		{
			Transform particles = SectorOf(0).PresentParticlesContainer;
			// Each payout adds a particle to the container, so the last child holds the newest
			// text.
			return particles.GetChild(particles.childCount - 1).GetComponentInChildren<Text>().text;
		}
	}

	/// <summary>
	/// Waits for the present to show, taps it, and waits for its death clip to end.
	/// </summary>
	private static void TapPresent()
	{
		FairiePresent present = Present;
		// One step past the spawn time makes sure the visuals are active and the button takes the
		// click.
		Run(present.TimeToSpawn + Step);
		Click(present.GetComponent<Button>());
		// Half a second covers the death clip, after which the tapped present is gone.
		Run(0.5f);
	}

	/// <summary>
	/// After a doomsday with a video cached by the first present's check: the present after it is
	/// the drone.
	/// </summary>
	private static IVIPresent ArrivingDrone()
	{
		// No drone cooldown in this profile, so the draw after the first tapped present brings the
		// drone.
		RelaunchWith(AfterDoomsday + ",\"HasFreeFairyGold\":true}");
		TapPresent();
		return Drone;
	}

	[Fact]
	public void APresentShowsAfterItsTimerWalksAndATapPaysATenthOfTheIncomePerSecond()
	{
		FairiePresent present = Present;
		Assert.Equal(0, SectorOf(3).PresentLocator.childCount);
		Assert.False(present.Visuals.activeSelf);
		Run(present.TimeToSpawn + Step);
		Assert.True(present.Visuals.activeSelf);
		// An anchor past its initial value shows the present has walked along its path.
		Assert.True(((RectTransform)present.transform).anchorMin.x > present.InitialAnchor);

		double cash = Game.CurrentCashTotal;
		double income = LevelUpObjectManager.Instance.TotalValuePerSecondForAllGames();
		Click(present.GetComponent<Button>());
		// The click frame also earns one step of ordinary income, hence 0.1 + Step; with the
		// room's 11 a second the particle shows 11 × 0.1 = 1.10.
		Assert.Equal(cash + income * (0.1 + Step), Game.CurrentCashTotal, 6);
		Assert.Equal("+ 1.10", LastParticleText);
		Assert.True(Playing(ClickerSound.critterKill));
		Run(0.5f);
		Assert.True(present == null);
		Assert.NotNull(Present);
	}

	[Fact]
	public void AnUntappedPresentDiesAfterTheClickTimeAndAnotherComes()
	{
		FairiePresent present = Present;
		Button button = present.GetComponent<Button>();
		// The click window is ten seconds after spawning: two steps before it ends the button
		// still works, one step after it doesn't.
		Run(present.TimeToSpawn + 10f - 2 * Step);
		Assert.True(button.interactable);
		Run(3 * Step);
		Assert.False(button.interactable);
		Run(0.5f);
		Assert.True(present == null);
		Assert.False(Present.Visuals.activeSelf);
		// An expired present pays nothing, so it leaves no particle.
		Assert.Equal(0, SectorOf(0).PresentParticlesContainer.childCount);
	}

	[Fact]
	public void AfterADoomsdayTheFirstTapGivesOneGoldThenSharesJoinTheDraw()
	{
		// Sets the drone's next sighting an hour ahead, so only presents come.
		string later = DateTime.Now.AddHours(1).ToString("o", CultureInfo.InvariantCulture);
		RelaunchWith(AfterDoomsday + ",\"IVIDroneNextSeen\":\"" + later + "\"}");
		TapPresent();
		Assert.Equal(1, Game.CurrentGoldTotal);
		Assert.Equal("+ 1 Gold", LastParticleText);
		Assert.True(TutorialManager.Instance.IsInProgress(Tutorial.TutorialType.UnlockShop));

		// Shares come from a random draw, so this taps up to twenty presents until one investor
		// arrives; gold staying at 1 shows only the first tap paid gold.
		for (int i = 0; i < 20 && InvestorManager.Instance.CurrentInvestorTotal == 0; ++i)
		{
			TapPresent();
		}
		Assert.Equal(1, InvestorManager.Instance.CurrentInvestorTotal);
		Assert.Equal("+ 1", LastParticleText);
		Assert.Equal(1, Game.CurrentGoldTotal);
	}

	[Fact]
	public void TheDroneComesAfterADoomsdayOnceAVideoIsCachedAndNotBeforeItsCooldown()
	{
		Assert.NotNull(Present);
		// A fresh profile has no reset, so no video is cached.
		Assert.False(Ads.VideoAvailable);

		string later = DateTime.Now.AddHours(1).ToString("o", CultureInfo.InvariantCulture);
		// With the drone still on cooldown, no video is cached even after a doomsday.
		RelaunchWith(AfterDoomsday + ",\"IVIDroneNextSeen\":\"" + later + "\"}");
		Assert.NotNull(Present);
		Assert.False(Ads.VideoAvailable);

		// After a doomsday with no cooldown set, a video is cached and the next present is the
		// drone.
		RelaunchWith(AfterDoomsday + "}");
		Assert.NotNull(Present);
		Assert.True(Ads.VideoAvailable);
		TapPresent();
		Assert.Null(Present);
		Assert.True(Drone.Visuals.activeSelf);
		Assert.True(Playing(ClickerSound.droneFlying));

		Relaunch();
		// Seeing the drone pushes its next sighting more than 3.9 hours ahead, so after a relaunch
		// no video is cached.
		Assert.True(Game.IVIDroneNextSeen > DateTime.Now.AddHours(3.9));
		Assert.False(Ads.VideoAvailable);
	}

	[Fact]
	public void AWatchedVideoGivesTheDroneBoostForItsDurationAndExplodesTheDrone()
	{
		IVIPresent drone = ArrivingDrone();
		Click(drone.GetComponent<Button>());
		Assert.True(DronePopup.IsOpen);
		Click(ButtonOf(DronePopup, "Watch"));
		Assert.False(DronePopup.IsOpen);
		// Running the video's full length completes it, which starts the boost.
		Run(Ads.VideoLength);
		// The boost raises the extra multiplier to 15 and falls back to 1 within the sixty seconds
		// run below.
		Assert.Equal(15, AdBoostManager.Instance.ExtraMultiplier);
		Assert.True(Playing(ClickerSound.droneExplode));
		Assert.False(Playing(ClickerSound.droneFlying));
		Run(0.5f);
		Assert.True(drone == null);
		Assert.Equal("UltraMega SuperCharger!", LastParticleText);

		Click(Hud("AdBoost"));
		Assert.Equal("Supercharger running!", PopupManager.Instance.Get("AdBoost").GetComponent<AdBoostController>().NoVideoText.text);
		Run(60f);
		Assert.Equal(1, AdBoostManager.Instance.ExtraMultiplier);
	}

	[Fact]
	public void CloseOrAVideoNotWatchedSendsTheDroneAway()
	{
		IVIPresent drone = ArrivingDrone();
		Click(drone.GetComponent<Button>());
		Click(ButtonOf(DronePopup, "Close"));
		Assert.False(DronePopup.IsOpen);
		// Six seconds let the dismissed drone fly off and be destroyed.
		Run(6f);
		Assert.True(drone == null);
		Assert.False(Playing(ClickerSound.droneFlying));

		drone = ArrivingDrone();
		// The video now ends unwatched, which sends the drone away just as Close does and grants
		// no boost.
		Ads.WatchToEnd = false;
		Click(drone.GetComponent<Button>());
		Click(ButtonOf(DronePopup, "Watch"));
		Run(6f);
		Assert.True(drone == null);
		Assert.Equal(1, AdBoostManager.Instance.ExtraMultiplier);
	}
}
