/*
 * Drives the ad-boost popup from the HUD through spinning the wheel, watching videos and closing,
 * then checks income, music, input blocking and button states. CashIn measures income as the rise
 * in cash over a stretch of simulated time, so a boosted second can be set against a plain one.
 * Tests that relaunch with SpunOnce start from a profile whose first spin is already used, so the
 * popup offers the watch-video path instead of the spin.
 */
using UnityEngine;
using Xunit;

public class AdBoostTests : SceneTest
{
	/// <summary>
	/// A profile fragment that marks the wheel as already spun once.
	/// </summary>
	private const string SpunOnce = "{\"HasSpunWheelOnce\":true}";

	private static AdBoostController Boost
	{
		get { return PopupManager.Instance.Get("AdBoost").GetComponent<AdBoostController>(); }
	}

	private static AdvertisingManager Ads
	{
		get { return AdvertisingManager.Instance; }
	}

	private static bool Shown(Component component)
	{
		return component.gameObject.activeSelf;
	}

	/// <summary>
	/// Income is read as a difference, not a rate. With 10 cash a second, CashIn(1f) gives 10;
	/// under a won multiplier of 3 it gives 30, which is the plain * won comparison below.
	/// </summary>
	private static double CashIn(float seconds)
	{
		double before = Game.CurrentCashTotal;
		Run(seconds);
		return Game.CurrentCashTotal - before;
	}

	[Fact]
	public void TheFreeSpinMultipliesTheIncomeByTheDrawnZoneAndCloseReturnsToTheMainTheme()
	{
		Click(Hud("AdBoost"));
		Assert.True(MusicManager.Instance.IsCurrentlyPlaying(MusicTrackType.Wheel));
		double plain = CashIn(1f);
		Click(Boost.SpinButton);
		int won = Boost.PressureGauge.ChosenZone.Multiplier;
		// By the next test, the multiplier is in force at 4.5 s but input is still blocked until
		// 6.5 s, so 6.5 s lets the wheel settle before income is measured.
		Run(6.5f);
		Assert.Equal(plain * won, CashIn(1f), 3);

		Click(ButtonOf(Boost, "Close"));
		Assert.False(Hud("AdBoost").isOn);
		Assert.Equal(ClickerGameController.GameState.Main, Game.State);
		Assert.True(MusicManager.Instance.IsCurrentlyPlaying(MusicTrackType.Main0));
	}

	[Fact]
	public void TheSpinningWheelBlocksInputUntilItSettlesAndTheWinEndsAfterItsTime()
	{
		Click(Hud("AdBoost"));
		double plain = CashIn(1f);
		Click(Boost.SpinButton);
		int won = Boost.PressureGauge.ChosenZone.Multiplier;
		Assert.Contains("RecordWheelSpin", ClickerAnalytics.Instance.Events);
		// A close pressed mid-spin is ignored: the popup stays shown.
		Click(ButtonOf(Boost, "Close"));
		Assert.True(Shown(Boost));
		Run(4.5f);
		Assert.Equal(won, AdBoostManager.Instance.CurrentMultiplier);
		Assert.True(Game._clickerUIController.InputBlocker.activeSelf);
		Run(2f);
		Assert.False(Game._clickerUIController.InputBlocker.activeSelf);
		Assert.False(Shown(Boost.SpinButton));
		Assert.True(Shown(Boost.WatchAdButton));
		// The call to action stays off while the won boost runs and comes back once the multiplier
		// falls to 1.
		Assert.False(((DCButton)Boost.WatchAdButton).CallToActionEnabled);

		Run(AdBoostManager.Instance.MultiplierDuration);
		Assert.Equal(1, AdBoostManager.Instance.CurrentMultiplier);
		Assert.Equal(plain, CashIn(1f), 3);
		Assert.True(((DCButton)Boost.WatchAdButton).CallToActionEnabled);
	}

	[Fact]
	public void AfterTheFirstSpinOnlyAVideoWatchedToItsEndGivesASpinWhichWaitsForItsUse()
	{
		RelaunchWith(SpunOnce);
		// A video that is not watched to its end must give no spin, even though the watch button
		// returns.
		Ads.WatchToEnd = false;
		Click(Hud("AdBoost"));
		Assert.False(Shown(Boost.SpinButton));
		Assert.True(Boost.WatchAdButton.interactable);

		Click(Boost.WatchAdButton);
		Assert.False(Shown(Boost.WatchAdButton));
		Run(1f);
		Assert.False(Shown(Boost.SpinButton));
		Assert.True(Boost.WatchAdButton.interactable);

		Ads.WatchToEnd = true;
		Click(Boost.WatchAdButton);
		Run(1f);
		Assert.True(Shown(Boost.SpinButton));
		Click(ButtonOf(Boost, "Close"));
		// Closing and reopening must not lose an earned spin that has not been used.
		Click(Hud("AdBoost"));
		Assert.True(Shown(Boost.SpinButton));
	}

	[Fact]
	public void WithNoVideoTheWheelSaysSoAndTheCacherGivesUpUntilReopened()
	{
		RelaunchWith(SpunOnce);
		Ads.HasInventory = false;
		Click(Hud("AdBoost"));
		Assert.Equal("No videos available right now.", Boost.NoVideoText.text);
		Assert.True(Boost.LoadingBar.activeSelf);
		Assert.False(Boost.WatchAdButton.interactable);

		// Lets the cacher use up all its attempts. Inventory that returns afterwards is not picked
		// up within two more intervals; only reopening the popup restarts the cacher.
		Run(AdBoostVideoCacher.Instance.MaxAttempts * AdBoostVideoCacher.Instance.AttemptInterval);
		Ads.HasInventory = true;
		Run(2f * AdBoostVideoCacher.Instance.AttemptInterval);
		Assert.False(Boost.WatchAdButton.interactable);

		Click(ButtonOf(Boost, "Close"));
		Click(Hud("AdBoost"));
		Assert.True(Boost.WatchAdButton.interactable);
		Assert.False(Boost.LoadingBar.activeSelf);
		Assert.Equal(string.Empty, Boost.NoVideoText.text);
	}

	[Fact]
	public void OfflineTheWatchButtonOnlySaysSo()
	{
		RelaunchWith(SpunOnce);
		Click(Hud("AdBoost"));
		// Going offline after the popup opens makes the click itself hit the offline path, and no
		// ad is shown.
		Application.internetReachability = NetworkReachability.NotReachable;
		Click(Boost.WatchAdButton);
		Assert.Equal("You are offline.", Boost.NoVideoText.text);
		Assert.False(Boost.LoadingBar.activeSelf);
		Assert.False(Boost.WatchAdButton.interactable);
		Assert.False(AdBoostManager.Instance.ShowedAd);
	}
}
