/*
 * Drives a red-button doomsday screen inside a popup through three states: the first press opens
 * the cover and starts an alarm, and the second sets off an apocalypse, calls SharesSold and
 * instantiates a chosen template under ApocalypseLocator. Popup, tutorial, server-refresh and
 * purchase events wired in Awake and OnEnable toggle tutorial nodes, refresh the mutant labels and
 * reset the state. Animator events call the public handlers OnDoomsdayApocalypseStart,
 * SwapEnvironments, OnButtonSequenceComplete and OnMutantsApplied to move the sequence on.
 * NUFEvent is set from tutorial progress; it switches to a fixed template and skips the share
 * claim, the share panel and the follow-up music.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DoomsdayScreenController : MonoBehaviour {
	[Serializable]
	public class DoomsdayData {
		public GameObject Template;
		public int Index { get; set; }

		public SocialShareData ShareData;
		public int MinNumResetsRequired;
	}

	/// <summary>
	/// RedButtonClosed goes to RedButtonOpen on the first press and to Apocalypse on the second.
	/// OnButtonSequenceComplete, a server refresh and OnEnable each return it to RedButtonClosed.
	/// </summary>
	public enum State {
		RedButtonClosed,
		RedButtonOpen,
		Apocalypse
	}

	/// <summary>
	/// True while the CauseDoomsday, UseDoomsday or DoomsdayIntro tutorial drives the screen. It is
	/// cleared when DoomsdayIntro ends or on a server refresh.
	/// </summary>
	public bool NUFEvent { get; private set; }

	private State CurrentState { get; set; }

	private GameObject CurrentDoomsdayTemplate { get; set; }
	/// <summary>
	/// Index of the last template picked, -1 before any pick. It is passed as the exclusion to
	/// GetAvailableDoomsdays, so the same entry is not chosen twice in a row.
	/// </summary>
	private int LastDoomsdayTemplate { get; set; }

	[Header("Tutorial Nodes")]
	[Tooltip("Nodes to toggle on when the tutorial is available")]
	public GameObject[] TutorialNodes;
	[Tooltip("Nodes to toggle off when the tutorial is available")]
	public GameObject[] NonTutorialNodes;
	[Tooltip("Nodes to toggle on when the tutorial is available")]
	public GameObject[] TutorialBackgroundNodes;
	[Tooltip("Nodes to toggle off when the tutorial is available")]
	public GameObject[] NonTutorialBackgroundNodes;

	[Header("Apocalypse Effect")]
	[Tooltip("The specific apocalypse to play for the NUF")]
	public GameObject NUFApocalypseTemplate;
	[Tooltip("A list of apocalypses that will randomly play during the sequence")]
	public DoomsdayData[] ApocalypseTemplates;
	[Tooltip("Where the apocalypses will be parented to")]
	public Transform ApocalypseLocator;

	[Header("Text")]
	public Text MutationHeader;
	public Text MutationBonus;
	public Text ApocalypseWarning;
	public Text DetonationGain;
	public Text DetonationGainAttaboy;

	[Header("Other")]
	public Popup Popup;
	public CanvasGroup InputShield;
	public Animator Animator;
	public SocialSharePanel SharePanel;

	#region Debugging
	/// <summary>
	/// -1 means no debug doomsday is queued. The setter wraps, so stepping past either end cycles:
	/// with 3 templates, 2 + 1 becomes -1 and -1 - 1 becomes 2.
	/// </summary>
	private int m_debugDoomsday = -1;
	private int DebugQueuedDoomsday {
		get { return m_debugDoomsday; }
		set {
			m_debugDoomsday = value;

			if(m_debugDoomsday >= ApocalypseTemplates.Length) {
				m_debugDoomsday = -1;
			}
			if(m_debugDoomsday < -1) {
				m_debugDoomsday = ApocalypseTemplates.Length - 1;
			}
		}
	}
	#endregion

	/// <summary>
	/// These subscriptions stay in place while the object is disabled, because OnDisable only
	/// removes the PurchaseMade handler. The tutorial check catches a CauseDoomsday tutorial that
	/// was already running before this object woke.
	/// </summary>
	private void Awake() {
		NUFEvent = false;
		LastDoomsdayTemplate = -1;

		Popup.OnEnterAnimationStart += OnEnterAnimationStart;
		Popup.OnEnterAnimationEnd += OnEnterAnimationEnd;
		Popup.OnReopenAnimationEnd += OnReopenAnimationEnd;
		Popup.OnExitAnimationStart += OnExitAnimationStart;
		ClickerGameController.RefreshGameStateFromServerEvent += OnRefreshGameStateFromServer;

		TutorialManager tutManager = TutorialManager.Instance;
		tutManager.OnTutorialStarted += OnTutorialStarted;
		tutManager.OnTutorialWaiting += OnTutorialWaiting;
		tutManager.OnTutorialEnded += OnTutorialEnded;

		if(tutManager.CurrentTutorial != null && tutManager.IsInProgress(Tutorial.TutorialType.CauseDoomsday)) {
			NUFEvent = true;
		}

		// Index must equal the array position, because GetAvailableDoomsdays excludes entries by
		// Index and LastDoomsdayTemplate stores it.
		for(int i = 0; i < ApocalypseTemplates.Length; ++i) {
			ApocalypseTemplates[i].Index = i;
		}
	}

	private void Start() {
		// Relabels the texts whenever localization finishes loading, since RefreshData reads
		// localized format strings.
		LocalizationManager.Instance.onLocalizationLoaded += RefreshData;
	}

	/// <summary>
	/// Every opening starts with the cover closed, and the button music is skipped on the tutorial
	/// path.
	/// </summary>
	private void OnEnable() {
		CurrentState = State.RedButtonClosed;
		if(!NUFEvent) {
			MusicManager.Instance.PlayMusic(MusicTrackType.Button, true, false);
		}

		if(Animator != null) {
			Animator.ResetTrigger("apocalypse_complete");
			Animator.ResetTrigger("press_02");
			// The animator reads nuf_event to choose the tutorial path. Leftover triggers from the
			// previous run are cleared so they don't fire as soon as the screen opens.
			Animator.SetBool("nuf_event", NUFEvent);
		}

		SharePanel.gameObject.SetActive(false);
		Animator.SetBool("show_share", false);
		// Paired with the removal in OnDisable, so purchases refresh the labels only while the
		// screen is enabled.
		InvestorManager.PurchaseMade += OnPurchaseMade;
	}

	private void OnDisable() {
		if(SoundManager.Instance != null) {
			SoundManager.Instance.StopSound(ClickerSound.alarm);
		}
		// The main theme resumes only outside the tutorial, and only when the game state is
		// neither Wheel nor Doomsday.
		if(!NUFEvent && ClickerGameController.Instance.State != ClickerGameController.GameState.Wheel && ClickerGameController.Instance.State != ClickerGameController.GameState.Doomsday) {
			MusicManager.Instance.PlayMainTheme(true, false);
		}
		InvestorManager.PurchaseMade -= OnPurchaseMade;
	}

	/// <summary>
	/// DetonationGain is rewritten every frame, so the predicted gain keeps up while the screen is
	/// open.
	/// </summary>
	private void Update() {
		if(DetonationGain != null) {
			InvestorManager investorManager = InvestorManager.Instance;
			if(investorManager != null) {
				DetonationGain.text = ClickerHelpers.PrettyPrintDoubleStripZeroes(investorManager.InvestorsGainedOnRestart, 0, false);
			}
		}

		DebugTestSocialShares();
	}

	private void OnEnterAnimationStart() {
		TutorialManager tutManager = TutorialManager.Instance;
		// Foreground nodes follow either doomsday tutorial, while background nodes follow
		// CauseDoomsday alone. SwapEnvironments later switches the background to the normal set.
		bool isTutorial = tutManager.IsInProgress(Tutorial.TutorialType.CauseDoomsday) || tutManager.IsInProgress(Tutorial.TutorialType.DoomsdayIntro);
		for(int i = 0; i < TutorialNodes.Length; ++i) {
			TutorialNodes[i].SetActive(isTutorial);
		}
		for(int i = 0; i < NonTutorialNodes.Length; ++i) {
			NonTutorialNodes[i].SetActive(!isTutorial);
		}

		bool isCauseDoomsdayTutorial = tutManager.IsInProgress(Tutorial.TutorialType.CauseDoomsday);
		for(int j = 0; j < TutorialBackgroundNodes.Length; ++j) {
			TutorialBackgroundNodes[j].SetActive(isCauseDoomsdayTutorial);
		}
		for(int j = 0; j < NonTutorialBackgroundNodes.Length; ++j) {
			NonTutorialBackgroundNodes[j].SetActive(!isCauseDoomsdayTutorial);
		}

		if(isTutorial) {
			// OnEnterAnimationEnd clears ScreenMask in every case, and OnExitAnimationStart turns
			// it back on.
			ClickerGameController.Instance._clickerUIController.ScreenMask.SetActive(false);
		}

		RefreshData();
	}

	private void OnEnterAnimationEnd() {
		TutorialManager tutManager = TutorialManager.Instance;
		// Once UnlockDoomsday is complete, every finished entry animation calls StartTutorial for
		// UseDoomsday.
		if(tutManager.IsComplete(Tutorial.TutorialType.UnlockDoomsday)) {
			tutManager.StartTutorial(Tutorial.TutorialType.UseDoomsday);
		}

		ClickerGameController.Instance._clickerUIController.ScreenMask.SetActive(false);
	}

	private void OnReopenAnimationEnd() {
		// Reopening with the cover already up sends reset_screen to the animator. CurrentState is
		// left unchanged.
		if(CurrentState == State.RedButtonOpen) {
			Animator.SetTrigger("reset_screen");
		}
	}

	private void OnExitAnimationStart() {
		ClickerGameController.Instance._clickerUIController.ScreenMask.SetActive(true);
	}

	private void OnPurchaseMade() {
		RefreshData();
	}

	/// <summary>
	/// Fills the mutant count, bonus and gain labels from InvestorManager and picks the warning
	/// text. The 25% rule is the same one used in OnRedButtonClicked and HUDButtonReadyState: with
	/// 400 current mutants, a gain of 100 shows the confirm text with gain and percent, while 99
	/// shows the suggestion to wait.
	/// </summary>
	private void RefreshData() {
		LocalizationManager localization = LocalizationManager.Instance;
		InvestorManager investorManager = InvestorManager.Instance;

		string labelCurrentMutants = localization.GetLocalizedText("Shares_Current_Shares", "Current Mutants: {0}");
		string currentMutants = ClickerHelpers.PrettyPrintDoubleStripZeroes(investorManager.CurrentInvestorTotal, 0, true);
		MutationHeader.text = string.Format(labelCurrentMutants, currentMutants);

		string labelBonusPercent = localization.GetLocalizedText("Shares_Bonus_Per_Share", "Bonus Per Mutant: <color=white>+{0}%</color>");
		MutationBonus.text = string.Format(labelBonusPercent, investorManager.Bonus);

		DetonationGain.text = ClickerHelpers.PrettyPrintDoubleStripZeroes(investorManager.InvestorsGainedOnRestart, 0, false);

		if(investorManager.InvestorsGainedOnRestart >= investorManager.CurrentInvestorTotal / 4.0) {
			string warning = LocalizationManager.Instance.GetLocalizedText("Dialog_Sell_Shares_Confirm_Description", "You're about up your mutant quotient by <color=#aeff00>{0}</color>, and profits by <color=#aeff00>{1}</color>. This will blow everything up, but it's worth it!");
			string sharesGained = ClickerHelpers.PrettyPrintDouble(investorManager.InvestorsGainedOnRestart, 0, false);
			string incomeGainPercent = ClickerHelpers.PrettyPrintDouble(investorManager.InvestorRestartPercent, 0, false) + " %";
			ApocalypseWarning.text = string.Format(warning, sharesGained, incomeGainPercent);
		}
		else {
			ApocalypseWarning.text = LocalizationManager.Instance.GetLocalizedText("Dialog_25_Percent_Min_Shares_Description", "I suggest we wait until we have 25% of your current Mutants in Humans. Do it anyway?");
		}
	}

	private void OnTutorialStarted(Tutorial tutorial) {
		// Either tutorial switches the next sequence onto the fixed template and the tutorial
		// animator path.
		if(tutorial.Type == Tutorial.TutorialType.UseDoomsday || tutorial.Type == Tutorial.TutorialType.DoomsdayIntro) {
			NUFEvent = true;
		}
	}
	
	private void OnTutorialWaiting(Tutorial tutorial) {
		// Simulates the first press when UseDoomsday waits. The state is forced to closed so
		// OnRedButtonClicked opens the cover instead of detonating.
		if(tutorial.Type == Tutorial.TutorialType.UseDoomsday) {
			CurrentState = State.RedButtonClosed;
			OnRedButtonClicked();
		}
	}

	private void OnTutorialEnded(Tutorial tutorial) {
		// Ending DoomsdayIntro closes the popup and leaves the tutorial path.
		if(tutorial.Type == Tutorial.TutorialType.DoomsdayIntro) {
			Popup.ClosePopup();
			NUFEvent = false;
		}
	}

	/// <summary>
	/// Aborts any running sequence after a server refresh. It stops the template's sound, removes
	/// the spawned apocalypse, rewinds the animator, restores the input that the second press
	/// blocked, then closes the popup.
	/// </summary>
	private void OnRefreshGameStateFromServer() {
		//see if we're playing a doomsday sequence right now and if we are, stop the video sound for it
		if(CurrentDoomsdayTemplate != null) {
			AnimSoundEvent soundEvent = CurrentDoomsdayTemplate.GetComponentInChildren<AnimSoundEvent>(true);
			if(soundEvent != null) {
				SoundManager.Instance.StopSound(soundEvent.Sound);
			}
		}

		//destroy any active doomsdays
		if(ApocalypseLocator.childCount > 0) {
			// Only the first child is destroyed; OnDoomsdayApocalypseStart parents one instance
			// there per call.
			GameObject apocalypse = ApocalypseLocator.GetChild(0).gameObject;
			Destroy(apocalypse);
		}

		//set the current state back and close the popup
		Animator.Play("investors_setup");
		CurrentState = State.RedButtonClosed;

		ClickerGameController.Instance._clickerUIController.ScreenMask.SetActive(false);
		ClickerGameController.Instance._clickerUIController.UnblockInput();
		ClickerGameController.Instance.GetComponent<CanvasGroup>().interactable = true;
		Popup.ClosePopup();
		NUFEvent = false;
	}

	/// <summary>
	/// Handles both presses. In the Apocalypse state a click does nothing, and while the share
	/// panel is active every click is ignored.
	/// </summary>
	public void OnRedButtonClicked() {
		if(SharePanel.gameObject.activeInHierarchy) {
			return;
		}

		if(CurrentState == State.RedButtonClosed) {
			Animator.SetTrigger("press_01");
			CurrentState = State.RedButtonOpen;
			SoundManager.Instance.PlaySoundType(ClickerSound.alarm, true, 0.3f, false, false);
			SoundManager.Instance.PlaySoundType(ClickerSound.redButtonCoverOpen, 0.35f, false, false);

			InvestorManager investorManager = InvestorManager.Instance;
			// Below the 25% threshold the NotEnoughHumans tutorial is started, but the second
			// press can still detonate.
			if(investorManager.InvestorsGainedOnRestart < investorManager.CurrentInvestorTotal / 4.0) {
				TutorialManager.Instance.StartTutorial(Tutorial.TutorialType.NotEnoughHumans);
			}
		}
		else if(CurrentState == State.RedButtonOpen) {
			Animator.SetTrigger("press_02");
			CurrentState = State.Apocalypse;
			// Input stays blocked until a DoomsdaySequenceBehaviour state flagged to unblock is
			// entered or left, or a server refresh calls UnblockInput.
			ClickerGameController.Instance._clickerUIController.BlockInput();
			ClickerGameController.Instance.GetComponent<CanvasGroup>().interactable = false;

			if(!NUFEvent) {
				// The gain text is copied before SharesSold runs, so the attaboy label keeps the
				// value shown at the moment of the press.
				DetonationGainAttaboy.text = DetonationGain.text;
				ClickerGameController.Instance.SharesSold();
				ClickerAnalytics.Instance.ReportShareClaim();
			}

			if(NUFEvent) {
				CurrentDoomsdayTemplate = NUFApocalypseTemplate;
			}
			else {
				DoomsdayData doomsdayData = ChooseDoomsdayTemplate();
				CurrentDoomsdayTemplate = doomsdayData.Template;
				SharePanel.Populate(doomsdayData);
			}

			// Plays the template's AnimSoundEvent clip. Outside the tutorial, ButtonPost music is
			// queued to start 0.1 s before the clip ends: a 12 s clip starts it after 11.9 s.
			AnimSoundEvent soundEvent = CurrentDoomsdayTemplate.GetComponentInChildren<AnimSoundEvent>(true);
			if(soundEvent != null) {
				AudioClip clip = SoundManager.Instance.GetSoundClip(soundEvent.Sound);
				if(clip != null) {
					SoundManager.Instance.PlaySound(clip, 0.3f, true, false);

					if(!NUFEvent) {
						StartCoroutine(PlayWhyDidYouMusicAfterDoomsday(clip.length - 0.1f));
					}
				}
			}

			MusicManager.Instance.StopMusic(true);
			SoundManager.Instance.StopSound(ClickerSound.alarm);
			SoundManager.Instance.PlaySoundType(ClickerSound.redButton, 0.35f, false, false);
			SoundManager.Instance.PlaySoundType(ClickerSound.siren, 0.28f, false, false);
		}
	}

	/// <summary>
	/// On the first lifetime reset the exclusion is forced to index 0, so the first entry can't
	/// play; after that the previous pick is excluded. With LifeTimeResets 1 and entries needing 0,
	/// 0 and 2 resets, only index 1 is eligible.
	/// </summary>
	private DoomsdayData ChooseDoomsdayTemplate() {
		if(ClickerGameController.Instance.LifeTimeResets == 1) {
			LastDoomsdayTemplate = 0;
		}

		List<DoomsdayData> availableDoomsdays = GetAvailableDoomsdays(LastDoomsdayTemplate);
		int randomIndex = UnityEngine.Random.Range(0, availableDoomsdays.Count);
		DoomsdayData doomsdayData = availableDoomsdays[randomIndex];
		LastDoomsdayTemplate = doomsdayData.Index;
		return doomsdayData;
	}

	/// <summary>
	/// Keeps entries whose MinNumResetsRequired is at most the lifetime reset count and whose Index
	/// differs from excludeIndex. A value of -1 excludes nothing.
	/// </summary>
	private List<DoomsdayData> GetAvailableDoomsdays(int excludeIndex) {
		List<DoomsdayData> availableDoomsdays = new List<DoomsdayData>();
		int numResets = ClickerGameController.Instance.LifeTimeResets;
		for(int i = 0; i < ApocalypseTemplates.Length; ++i) {
			DoomsdayData doomsdayData = ApocalypseTemplates[i];
			if(numResets >= doomsdayData.MinNumResetsRequired && doomsdayData.Index != excludeIndex) {
				availableDoomsdays.Add(doomsdayData);
			}
		}
		return availableDoomsdays;
	}

	/// <summary>
	/// Animator event: spawns CurrentDoomsdayTemplate under the locator and gives the effect this
	/// controller. It relies on the second press having set the template first.
	/// </summary>
	public void OnDoomsdayApocalypseStart() {
		//create an apocalypse effect along with it
		GameObject apocalypse = Instantiate(CurrentDoomsdayTemplate);
		apocalypse.transform.SetParent(ApocalypseLocator, false);
		ApocalypseEffect apocalypseEffect = apocalypse.GetComponent<ApocalypseEffect>();
		apocalypseEffect.Controller = this;
	}

	//called from animator
	public void SwapEnvironments() {
		// Only the tutorial run needs this: mid-sequence, the tutorial background shown on entry
		// is swapped for the normal one and the labels are refreshed.
		if(NUFEvent) {
			for(int j = 0; j < TutorialBackgroundNodes.Length; ++j) {
				TutorialBackgroundNodes[j].SetActive(false);
			}
			for(int j = 0; j < NonTutorialBackgroundNodes.Length; ++j) {
				NonTutorialBackgroundNodes[j].SetActive(true);
			}

			RefreshData();
		}
	}

	/// <summary>
	/// Fires apocalypse_complete; OnEnable clears this trigger on the next opening.
	/// </summary>
	public void OnDoomsdayAnimationComplete() {
		Animator.SetTrigger("apocalypse_complete");
	}

	/// <summary>
	/// Tutorial runs hand over from CauseDoomsday to DoomsdayIntro instead of resetting the screen.
	/// Either way the state returns to closed, ready for a new first press.
	/// </summary>
	public void OnButtonSequenceComplete() {
		if(NUFEvent) {
			TutorialManager.Instance.StopTutorial(Tutorial.TutorialType.CauseDoomsday);
			TutorialManager.Instance.StartTutorial(Tutorial.TutorialType.DoomsdayIntro);
		}
		else {
			Animator.SetTrigger("reset_screen");
		}
		CurrentState = State.RedButtonClosed;
	}

	/// <summary>
	/// Outside the tutorial, refreshes the labels with the new totals, clears any pending
	/// reset_screen and shows the share panel 1.5 s later. Presses are ignored while the panel is
	/// shown, until CloseSharePanel.
	/// </summary>
	public void OnMutantsApplied() {
		if(!NUFEvent) {
			RefreshData();
			Animator.ResetTrigger("reset_screen");
			StartCoroutine(ShowSharePanelAfterTime(1.5f));
		}
	}

	private IEnumerator ShowSharePanelAfterTime(float waitTime) {
		yield return new WaitForSeconds(waitTime);

		SharePanel.gameObject.SetActive(true);
		Animator.SetBool("show_share", true);
	}

	private IEnumerator PlayWhyDidYouMusicAfterDoomsday(float waitTime) {
		yield return new WaitForSeconds(waitTime);
		MusicManager.Instance.PlayMusic(MusicTrackType.ButtonPost, false, true);
	}

	public void CloseSharePanel() {
		SharePanel.gameObject.SetActive(false);
		Animator.SetBool("show_share", false);
	}

	#region Debugging
	private void DebugTestSocialShares() {
	}

	public void DebugIncrementDoomsday() {
	}

	public void DebugDecrementDoomsday() {
	}

	/// <summary>
	/// Returns the queued template's object name, or a fixed message when the queue is -1.
	/// </summary>
	public string DebugGetDoomsdayName() {
		if(DebugQueuedDoomsday == -1) {
			return "No doomsday queued";
		}
		return ApocalypseTemplates[DebugQueuedDoomsday].Template.name;
	}
	#endregion
}
