using System;
using UnityEngine;
using Xunit;

public class AdBoostTests : SceneTest
{
	private static AdBoostController Boost
	{
		get { return PopupManager.Instance.Get("AdBoost").GetComponent<AdBoostController>(); }
	}

	private static void Open()
	{
		Game._clickerUIController.Buttons[1].Button.isOn = true;
	}

	private static string Text(string key)
	{
		return LocalizationManager.Instance.GetLocalizedText(key, null);
	}

	[Fact]
	public void AFreeSpinSetsTheDrawnMultiplier()
	{
		Open();
		Assert.Equal(ClickerGameController.GameState.Wheel, Game.State);
		Assert.True(MusicManager.Instance.IsCurrentlyPlaying(MusicTrackType.Wheel));
		Assert.True(TutorialManager.Instance.IsInProgress(Tutorial.TutorialType.UsePressureGauge));
		Assert.True(AdvertisingManager.Instance.VideoAvailable);

		Boost.SpinButton.onClick.Invoke();
		int won = Boost.PressureGauge.ChosenZone.Multiplier;
		Assert.True(Game._clickerUIController.InputBlocker.activeSelf);
		Assert.Contains("RecordWheelSpin", ClickerAnalytics.Instance.Events);
		Run(4.5f);
		Assert.Equal(won, AdBoostManager.Instance.CurrentMultiplier);
		Assert.True(Game._clickerUIController.IsInputBlocked);
		Run(2f);
		Assert.False(Game._clickerUIController.InputBlocker.activeSelf);

		Boost.OnCloseClicked();
		Assert.False(Boost.gameObject.activeSelf);
		Assert.False(Game._clickerUIController.Buttons[1].Button.isOn);
		Assert.Equal(ClickerGameController.GameState.Main, Game.State);
		Assert.True(MusicManager.Instance.IsCurrentlyPlaying(MusicTrackType.Main0));
	}

	[Fact]
	public void OnlyAVideoWatchedToItsEndGivesASpin()
	{
		AdBoostManager.Instance.HasSpunWheelOnce = true;
		((AdBoostPopupLauncher)Game._clickerUIController.Buttons[1]).OpenPopupWithPermission();
		Assert.False(Boost.SpinButton.gameObject.activeSelf);
		Assert.True(Boost.WatchAdButton.interactable);

		AdvertisingManager.Instance.WatchToEnd = false;
		Boost.WatchAdButton.onClick.Invoke();
		Assert.True(AdBoostManager.Instance.ShowedAd);
		Run(1f);
		Assert.False(AdBoostManager.Instance.ShowedAd);
		Assert.False(Boost.SpinButton.gameObject.activeSelf);
		Assert.True(AdvertisingManager.Instance.VideoAvailable);

		AdvertisingManager.Instance.WatchToEnd = true;
		Boost.WatchAdButton.onClick.Invoke();
		Run(1f);
		Assert.Equal(2, AdvertisingManager.Instance.VideosShown);
		Assert.True(Boost.SpinButton.gameObject.activeSelf);

		Game._clickerUIController.Buttons[1].Button.isOn = false;
		Assert.False(Boost.Popup.IsOpen);
		Open();
		Assert.True(Boost.SpinButton.gameObject.activeSelf);
	}

	[Fact]
	public void WithoutVideoOrOfflineTheWatchButtonOnlyTellsWhy()
	{
		int maxxed = 0;
		Action onMaxxed = () => maxxed++;
		AdBoostVideoCacher.OnVideoAttemptsMaxxedEvent += onMaxxed;
		try
		{
			AdBoostManager.Instance.HasSpunWheelOnce = true;
			AdvertisingManager.Instance.HasInventory = false;
			AdBoostVideoCacher.Instance.MaxAttempts = 3;
			AdBoostVideoCacher.Instance.AttemptInterval = 1f;
			Open();
			Assert.Equal(Text("AdBoost_Ads_Unavailable"), Boost.NoVideoText.text);
			Assert.True(Boost.LoadingBar.activeSelf);
			Assert.False(Boost.WatchAdButton.interactable);
			Run(1.9f);
			Assert.Equal(0, maxxed);
			Run(0.2f);
			Assert.Equal(1, maxxed);
			Assert.Equal(Text("AdBoost_Ads_Unavailable"), Boost.NoVideoText.text);
			Boost.WatchAdButton.onClick.Invoke();
			Assert.Equal(2, maxxed);

			Boost.OnCloseClicked();
			Open();
			Assert.Equal(2, maxxed);
			AdvertisingManager.Instance.HasInventory = true;
			Run(1f);
			Assert.True(Boost.WatchAdButton.interactable);
		}
		finally
		{
			AdBoostVideoCacher.OnVideoAttemptsMaxxedEvent -= onMaxxed;
		}

		Boost.OnCloseClicked();
		Application.internetReachability = NetworkReachability.NotReachable;
		Open();
		Boost.WatchAdButton.onClick.Invoke();
		Assert.Equal(0, AdvertisingManager.Instance.VideosShown);
		Assert.Equal(Text("AdBoost_Offline"), Boost.NoVideoText.text);
		Assert.False(Boost.LoadingBar.activeSelf);
		Assert.False(Boost.WatchAdButton.interactable);
	}

	[Fact]
	public void EachMultiplierLastsItsTimeAndASpinUnblocksOnlyItsOwnBlock()
	{
		AdBoostManager.Instance.SetExtraMultiplier(4, 5f);
		Open();
		Assert.Equal(Text("AdBoost_Drone"), Boost.NoVideoText.text);
		Assert.True(Boost.WatchAdButton.gameObject.activeSelf);
		Assert.False(Boost.WatchAdButton.interactable);
		Assert.False(Boost.SpinButton.gameObject.activeSelf);
		Run(5f);
		Assert.Equal(1, AdBoostManager.Instance.ExtraMultiplier);
		Assert.True(Boost.WatchAdButton.interactable);

		Boost.OnCloseClicked();
		Open();
		AdBoostManager.Instance.MultiplierDuration = 3f;
		Boost.PressureGauge.Zones[0].Weight = 0f;
		Boost.PressureGauge.Zones[1].Weight = 0f;
		Boost.PressureGauge.Zones[2].Weight = 0f;
		Game._clickerUIController.BlockInput();
		Boost.SpinButton.onClick.Invoke();
		Run(6.5f);
		Assert.Equal(10, AdBoostManager.Instance.CurrentMultiplier);
		Assert.False(((DCButton)Boost.WatchAdButton).CallToActionEnabled);
		Assert.True(Game._clickerUIController.InputBlocker.activeSelf);
		Game._clickerUIController.UnblockInput();
		Assert.False(Game._clickerUIController.IsInputBlocked);
		Run(3f);
		Assert.Equal(1, AdBoostManager.Instance.CurrentMultiplier);
		Assert.True(((DCButton)Boost.WatchAdButton).CallToActionEnabled);

		TutorialManager.Instance.StartTutorial(Tutorial.TutorialType.EnableNotifications);
		TutorialManager.Instance.StopTutorial(Tutorial.TutorialType.EnableNotifications);
		Assert.False(Boost.Popup.IsOpen);
		Assert.False(Game._clickerUIController.Buttons[1].Button.isOn);
	}
}
