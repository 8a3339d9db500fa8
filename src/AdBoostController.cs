/*
 * Runs a popup where the player earns wheel spins by watching rewarded videos, then spins a
 * pressure gauge that sets the ad boost multiplier. Enabling the popup grants a free first spin if
 * the wheel was never spun, refreshes the buttons and starts video caching. Cacher events and
 * multiplier changes re-run RefreshVideoUI. A finished ad callback grants the spin. Spinning
 * blocks input and starts the gauge animation, and a coroutine applies the chosen multiplier after
 * fixed delays before unblocking.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class AdBoostController : MonoBehaviour {
	
	public Popup Popup;
	public Text WatchAdText;
	public Text NoVideoText;
	public Button WatchAdButton;
	public Button SpinButton;
	public PressureGauge PressureGauge;
	public GameObject LoadingBar;
	/// <summary>
	/// True from the spin click until the coroutine's second delay ends.
	/// </summary>
	public bool IsSpinning { get; private set; }
	/// <summary>
	/// Set when a rewarded video pays out or on the first ever opening, and cleared when a spin
	/// starts.
	/// </summary>
	public bool SpinAvailable { get; private set; }

	void Awake() {
		SpinAvailable = false;
		IsSpinning = false;
		
		// Awake runs once per instance, so each handler is registered once.
		Popup.OnEnterAnimationEnd += OnEnterAnimationEnd;
		
		AdBoostManager.Instance.onMultiplierChanged += RefreshVideoUI;
		AdBoostVideoCacher.OnVideoReadyEvent += OnVideoReady;
		AdBoostVideoCacher.OnVideoAttemptsMaxxedEvent += OnVideoCachingFailed;
		
		TutorialManager.Instance.OnTutorialEnded += OnTutorialEnded;
	}
	
	void OnDestroy() {
		AdBoostVideoCacher.OnVideoReadyEvent -= OnVideoReady;
		AdBoostVideoCacher.OnVideoAttemptsMaxxedEvent -= OnVideoCachingFailed;
	}
	
	void OnTutorialEnded(Tutorial tutorial) {
		// Only the notifications tutorial reacts here. It closes this popup and turns off the
		// toggle of the button at index 1 in the clicker UI.
		if(tutorial.Type == Tutorial.TutorialType.EnableNotifications) {
			OnCloseClicked();
			PopupLauncher buttonPage = ClickerGameController.Instance._clickerUIController.Buttons[1];
			buttonPage.Button.isOn = false;
		}
	}
	
	void OnEnterAnimationEnd() {
		// Requested every time the popup's enter animation finishes.
		TutorialManager.Instance.StartTutorial(Tutorial.TutorialType.UsePressureGauge);
	}
	
	void OnEnable() {
		// The OR keeps an earned but unused spin across closing and reopening the popup.
		SpinAvailable = SpinAvailable || !AdBoostManager.Instance.HasSpunWheelOnce;
		
		RefreshUI();
		CacheVideo(true);

		MusicManager.Instance.PlayMusic(MusicTrackType.Wheel, true, false);
	}

	private void CacheVideo(bool resetCacher = false)
	{
		AdBoostVideoCacher.Instance.CacheVideo(resetCacher);
	}

	void OnDisable() {
		if(MusicManager.Instance == null) return;
		
		// Only swaps back to the main theme while the wheel track is still playing, so other music
		// is left alone.
		if(MusicManager.Instance.IsCurrentlyPlaying(MusicTrackType.Wheel)) {
			MusicManager.Instance.PlayMainTheme(true, false);
		}
	}
	

	private void OnVideoReady(bool ready)
	{
		// The cacher events are static and may fire while the popup is hidden; OnEnable refreshes
		// in that case instead.
		if (gameObject.activeInHierarchy)
			RefreshVideoUI();
	}

	/// <summary>
	/// Used when our video repeatedly fails to cache.
	/// </summary>
	private void OnVideoCachingFailed()
	{
		if (gameObject.activeInHierarchy)
		{
			RefreshVideoUI();
			// Written after the refresh, so it replaces whichever message that call chose.
			NoVideoText.SetText("AdBoost_Ads_Unavailable");
		}
	}

	void RefreshUI() {
		// If we have a bonus booster from last time, we disable the spin button
		bool hasBoost = AdBoostManager.Instance.ExtraMultiplier > 1;
		if (!hasBoost)
		{
			// Exactly one of the spin and watch buttons is visible.
			bool enableSpin = SpinAvailable;
			SpinButton.gameObject.SetActive(enableSpin);
			WatchAdButton.gameObject.SetActive(!enableSpin);
		}

		RefreshVideoUI();

		PressureGauge.SetWheelType();
	}

	private void RefreshVideoUI()
	{
		bool hasBoost = AdBoostManager.Instance.ExtraMultiplier > 1;
		// With a boost active, the watch button is shown but not clickable, whatever SpinAvailable
		// says.
		if (hasBoost)
		{
			WatchAdButton.interactable = false;
			NoVideoText.SetText("AdBoost_Drone");
			LoadingBar.SetActive(false);
			SpinButton.gameObject.SetActive(false);
			WatchAdButton.gameObject.SetActive(true);
		}
		else
		{
			bool hasConnection = Application.internetReachability != NetworkReachability.NotReachable;
			bool videoAvailable = AdvertisingManager.Instance.VideoAvailable;
			WatchAdButton.interactable = videoAvailable && hasConnection;
			if (videoAvailable && hasConnection)
			{
				// The call-to-action highlight is on only while CurrentMultiplier is 1.
				NoVideoText.SetText(string.Empty);
				LoadingBar.SetActive(false);
				(WatchAdButton as DCButton).CallToActionEnabled = (AdBoostManager.Instance.CurrentMultiplier == 1);
			}
			else
			{
				if (!hasConnection)
				{
					NoVideoText.SetText("AdBoost_Offline");
					LoadingBar.SetActive(false);
				}
				else
				{
					NoVideoText.SetText("AdBoost_Ads_Unavailable");
					// The loading bar shows only when online without a ready video, while caching
					// continues.
					LoadingBar.SetActive(true);
				}
			}
		}
	}

	public void OnWatchAdClicked() {
		
		// When offline, the refresh shows the offline message and no caching is requested.
		if(Application.internetReachability == NetworkReachability.NotReachable) {
			RefreshVideoUI();
			return;
		}
		
		WatchAdText.SetText("Wheel_AwardingSpin");
		if (AdvertisingManager.Instance.VideoAvailable)
		{
			SpinButton.gameObject.SetActive(false);
			WatchAdButton.gameObject.SetActive(false);
			SingletonInstance<AdvertisingManager>.Instance.ShowVideo(OnAdvertisementShown);
			// Stays true while the ad plays and is cleared in OnAdvertisementShown.
			AdBoostManager.Instance.ShowedAd = true;
		}
		else
		{
			CacheVideo();
		}
        SoundManager.Instance.StopSound(ClickerSound.wheelBigWin);
	}

	void OnAdvertisementShown(bool awardUser) {
		// A reward grants the spin. Otherwise the next video is cached, and RefreshUI then shows
		// the watch button again.
		if (awardUser)
			SpinAvailable = true;
		else
			CacheVideo();
		RefreshUI();
		AdBoostManager.Instance.ShowedAd = false;
	}

	public void OnSpinClicked() {
		WatchAdText.text = string.Empty;
		WatchAdText.SetText(string.Empty);
		ClickerGameController.Instance._clickerUIController.BlockInput();
		
		// Disables every control on this canvas during the spin; the coroutine re-enables them.
		WatchAdText.canvas.GetComponent<CanvasGroup>().interactable = false;
		SpinButton.gameObject.SetActive(false);
		WatchAdButton.gameObject.SetActive(false);
		SpinAvailable = false;
		IsSpinning = true;

		ClickerAnalytics.Instance.RecordWheelSpin();
		CacheVideo();
		PressureGauge.StartAnimation();

		StartCoroutine(HackOnAnimationComplete()); // HACK

        SoundManager.Instance.StopSound(ClickerSound.wheelBigWin);
        SoundManager.Instance.PlaySoundType(ClickerSound.wheelSpin, 0.25f);
    }
	
	private IEnumerator HackOnAnimationComplete() { // HACK
		// Fixed timing: the multiplier is applied after 4.5 s and input returns after 2 s more,
		// 6.5 s in total.
		yield return new WaitForSeconds(4.5f); // should exactly match fan animation
		OnAnimationComplete();
		yield return new WaitForSeconds(2f); // should exactly match settling in on value animation
		WatchAdText.canvas.GetComponent<CanvasGroup>().interactable = true;
		IsSpinning = false;
		ClickerGameController.Instance._clickerUIController.UnblockInput();
	}

	public void OnAnimationComplete() {
		// A null ChosenZone leaves the multiplier unchanged, but the UI still refreshes.
		if (PressureGauge.ChosenZone != null) {
			AdBoostManager.Instance.SetMultiplier(PressureGauge.ChosenZone.Multiplier);
		}
		RefreshUI();

	}

	public void OnCloseClicked() {
		// Looked up by GameObject name; nothing happens if no popup is registered under it.
		Popup popup = PopupManager.Instance.Get(gameObject.name);
		if (popup != null) {
			popup.ClosePopup();
		}
	}

}
