using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DoomsdayTests : SceneTest
{
	private static DoomsdayScreenController Doomsday
	{
		get { return PopupManager.Instance.Get("Investors").GetComponent<DoomsdayScreenController>(); }
	}

	private static Toggle Launcher
	{
		get { return Game._clickerUIController.Buttons[0].Button; }
	}

	private static void Press()
	{
		Doomsday.GetComponentsInChildren<Button>(true).Single(b => b.name == "RedButton").onClick.Invoke();
	}

	/// <summary>
	/// Plays the apocalypse as the animation would and gives the index of the template placed
	/// under the locator (-1: the tutorial's).
	/// </summary>
	private static int Play()
	{
		Doomsday.OnDoomsdayApocalypseStart();
		ApocalypseEffect effect = Doomsday.ApocalypseLocator.GetComponentsInChildren<ApocalypseEffect>().Single();
		Assert.Same(Doomsday, effect.Controller);
		string name = effect.name;
		effect.OnAnimationComplete();
		Assert.Equal(0, Doomsday.ApocalypseLocator.childCount);
		Assert.True(Doomsday.Animator.IsTriggerSet("apocalypse_complete"));
		Doomsday.OnButtonSequenceComplete();
		return Array.FindIndex(Doomsday.ApocalypseTemplates, d => name == d.Template.name + "(Clone)");
	}

	private static double Earn()
	{
		Game.AddCash(1e13, false);
		Run(0.2f);
		return InvestorManager.Instance.InvestorsGainedOnRestart;
	}

	[Fact]
	public void TwoPressesSellTheSharesAndPlayAnApocalypse()
	{
		Assert.Equal(4, PopupManager.Instance.GetComponent<Preloader>().LoadedCount);
		double gain = Earn();
		Launcher.isOn = true;
		Assert.True(MusicManager.Instance.IsCurrentlyPlaying(MusicTrackType.Button));

		Press();
		Assert.True(SoundManager.Instance.IsPlaying(ClickerSound.alarm));
		Press();
		Assert.Equal(1, Game.LifeTimeResets);
		Assert.Equal(0, Game.CurrentCashTotal);
		Assert.Equal(gain, InvestorManager.Instance.CurrentInvestorTotal);
		Assert.Contains("ReportShareClaim", ClickerAnalytics.Instance.Events);
		Assert.True(File.Exists(ProfilePath));
		Assert.True(Game._clickerUIController.IsInputBlocked);
		Assert.False(SoundManager.Instance.IsPlaying(ClickerSound.alarm));
		int index = Play();
		Assert.True(SoundManager.Instance.IsPlaying(Doomsday.ApocalypseTemplates[index].Template.GetComponent<AnimSoundEvent>().Sound));

		Doomsday.OnMutantsApplied();
		Run(1.4f);
		Assert.False(Doomsday.SharePanel.gameObject.activeSelf);
		Run(0.6f);
		Assert.True(Doomsday.SharePanel.gameObject.activeSelf);
		Assert.Equal("Doomsday #1", Doomsday.SharePanel.DoomsdayCountText.text);
		Assert.True(MusicManager.Instance.IsCurrentlyPlaying(MusicTrackType.ButtonPost));
		Press();
		Assert.False(SoundManager.Instance.IsPlaying(ClickerSound.alarm));

		DoomsdaySequenceBehaviour state = ScriptableObject.CreateInstance<DoomsdaySequenceBehaviour>();
		state.OnStateExit(Doomsday.Animator, new AnimatorStateInfo(), 0);
		Assert.False(Game.GetComponent<CanvasGroup>().interactable);
		state.UnblockInputOnExit = true;
		state.OnStateExit(Doomsday.Animator, new AnimatorStateInfo(), 0);
		Assert.False(Game._clickerUIController.IsInputBlocked);
		Assert.True(Game.GetComponent<CanvasGroup>().interactable);

		Launcher.isOn = false;
		Assert.True(MusicManager.Instance.IsCurrentlyPlaying(MusicTrackType.Main0));
	}

	[Fact]
	public void AGainUnderAQuarterOfTheMutantsAsksToWait()
	{
		double gain = Earn();
		InvestorManager.Instance.CurrentInvestorTotal = gain * 4;
		Launcher.isOn = true;
		Assert.Equal("Current Mutants: " + gain * 4, Doomsday.MutationHeader.text);
		Assert.Contains("+" + InvestorManager.Instance.Bonus + "%", Doomsday.MutationBonus.text);
		Assert.Equal(gain.ToString(), Doomsday.DetonationGain.text);
		Assert.StartsWith("You're about up your mutant quotient by <color=#aeff00>" + gain + "<", Doomsday.ApocalypseWarning.text);
		Press();
		Assert.Null(TutorialManager.Instance.CurrentTutorial);
		Launcher.isOn = false;

		InvestorManager.Instance.CurrentInvestorTotal = gain * 4 + 1;
		Launcher.isOn = true;
		Assert.StartsWith("I suggest we wait", Doomsday.ApocalypseWarning.text);
		Press();
		Assert.True(SoundManager.Instance.IsPlaying(ClickerSound.alarm));
		Assert.True(TutorialManager.Instance.IsInProgress(Tutorial.TutorialType.NotEnoughHumans));
	}

	[Fact]
	public void TheDrawSkipsLockedTemplatesAndTheOneBefore()
	{
		Launcher.isOn = true;
		DoomsdayScreenController.DoomsdayData[] templates = Doomsday.ApocalypseTemplates;
		bool[] seen = new bool[templates.Length];
		int previous = -1;
		for (int i = 0; i < 20; ++i)
		{
			// The first eight draws are each a first reset.
			Game.LifeTimeResets = i < 8 ? 0 : Game.LifeTimeResets;
			Press();
			Press();
			int index = Play();
			Assert.Same(templates[index].ShareData.ApocalypseLayer, Doomsday.SharePanel.ApocalypseLayer.sprite);
			Assert.True(Game.LifeTimeResets > 1 ? index != previous : index != 0);
			Assert.True(index != 3 || Game.LifeTimeResets >= 3);
			seen[index] = true;
			previous = index;
		}
		Assert.DoesNotContain(false, seen);
	}

	[Fact]
	public void TheTutorialDoomsdayConvertsNothingAndHandsOverToTheIntro()
	{
		TutorialManager tutorials = TutorialManager.Instance;
		tutorials.StartTutorial(Tutorial.TutorialType.CauseDoomsday);
		double gain = Earn();
		Launcher.isOn = true;
		Assert.False(MusicManager.Instance.IsCurrentlyPlaying(MusicTrackType.Button));
		Assert.True(Doomsday.TutorialNodes[0].activeSelf);
		Assert.False(Doomsday.NonTutorialBackgroundNodes[0].activeSelf);

		Press();
		Press();
		Assert.Equal(-1, Play());
		Assert.Equal(0, Game.LifeTimeResets);
		Assert.Equal(gain, InvestorManager.Instance.InvestorsGainedOnRestart);
		Assert.True(tutorials.IsComplete(Tutorial.TutorialType.CauseDoomsday));
		tutorials.StopTutorial(Tutorial.TutorialType.DoomsdayIntro);
		Assert.False(Doomsday.gameObject.activeSelf);
		Assert.False(Launcher.isOn);

		tutorials.StartTutorial(Tutorial.TutorialType.UnlockDoomsday);
		tutorials.StopTutorial(Tutorial.TutorialType.UnlockDoomsday);
		Launcher.isOn = true;
		Assert.True(tutorials.IsInProgress(Tutorial.TutorialType.UseDoomsday));
		Assert.True(SoundManager.Instance.IsPlaying(ClickerSound.alarm));
		Press();
		Assert.Equal(-1, Play());
		Assert.Equal(0, Game.LifeTimeResets);
	}
}
