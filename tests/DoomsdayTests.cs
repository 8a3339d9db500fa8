/*
 * Exercises the doomsday screen behind the Investors popup: the two-press red button that sells
 * shares, the apocalypse animation and the share panel after it, the warning text, and the random
 * choice of apocalypse template. Earned is an unclosed profile prefix so each test can append more
 * fields or just "}". Detonate maps the spawned apocalypse back to a template index by its clone
 * name, giving -1 if no template matches.
 */
using System;
using UnityEngine;
using Xunit;

public class DoomsdayTests : SceneTest
{
	/// <summary>
	/// Unclosed JSON: callers finish it with "}" or with extra fields.
	/// </summary>
	private const string Earned = "{\"LifeTimeEarnings\":3e13,\"CurrentCashTotal\":100";

	private static DoomsdayScreenController Doomsday
	{
		get { return PopupManager.Instance.Get("Investors").GetComponent<DoomsdayScreenController>(); }
	}

	private static void Press()
	{
		Click(ButtonOf(Doomsday, "RedButton"));
	}

	/// <summary>
	/// Two presses, then the frames until the apocalypse stands under its locator: its template's
	/// index.
	/// </summary>
	private static int Detonate()
	{
		Press();
		Press();
		Run(0.5f);
		string name = Doomsday.ApocalypseLocator.GetChild(0).name;
		// Instantiated objects carry a "(Clone)" suffix, so the template name plus that suffix
		// identifies which template was drawn.
		return Array.FindIndex(Doomsday.ApocalypseTemplates, d => name == d.Template.name + "(Clone)");
	}

	[Fact]
	public void TwoPressesSellTheSharesAndPlayTheApocalypseThenTheSharePanel()
	{
		RelaunchWith(Earned + "}");
		Click(Hud("Investors"));
		// The first press only arms the reset and sounds the alarm; the second press sells the
		// shares.
		Press();
		Assert.True(Playing(ClickerSound.alarm));
		double gain = InvestorManager.Instance.InvestorsGainedOnRestart;
		Press();
		Assert.Equal(1, Game.LifeTimeResets);
		Assert.Equal(gain, InvestorManager.Instance.CurrentInvestorTotal);
		Assert.True(Game._clickerUIController.InputBlocker.activeSelf);

		Run(0.5f);
		AnimSoundEvent apocalypse = Doomsday.ApocalypseLocator.GetComponentInChildren<AnimSoundEvent>();
		Assert.True(Playing(apocalypse.Sound));
		// 4.9 s in total: the apocalypse is gone by then, but the share panel appears only after a
		// further 0.2 s.
		Run(2f + 1.5f + 1.4f);
		Assert.Equal(0, Doomsday.ApocalypseLocator.childCount);
		Assert.False(Doomsday.SharePanel.gameObject.activeSelf);
		Run(0.2f);
		Assert.True(Doomsday.SharePanel.gameObject.activeSelf);
		Assert.Equal("Doomsday #1", Doomsday.SharePanel.DoomsdayCountText.text);
		Assert.False(Game._clickerUIController.InputBlocker.activeSelf);
		Assert.True(Game.GetComponent<CanvasGroup>().interactable);
	}

	[Fact]
	public void AGainUnderAQuarterOfTheMutantsAsksToWait()
	{
		RelaunchWith(Earned + "}");
		Click(Hud("Investors"));
		double gain = InvestorManager.Instance.InvestorsGainedOnRestart;
		// The warning quotes the pending gain rounded to a whole number.
		Assert.StartsWith("You're about up your mutant quotient by <color=#aeff00>" + Math.Round(gain), Doomsday.ApocalypseWarning.text);
		Press();
		// With no mutants owned, the gain is not under a quarter of them, so no tutorial starts.
		Assert.Null(TutorialManager.Instance.CurrentTutorial);

		// With 2000 mutants the pending gain is under a quarter of 2000 (500), so the warning asks
		// to wait and the press starts the NotEnoughHumans tutorial.
		RelaunchWith(Earned + ",\"InvestorData\":{\"CurrentInvestorTotal\":2000}}");
		Click(Hud("Investors"));
		Assert.StartsWith("I suggest we wait", Doomsday.ApocalypseWarning.text);
		Press();
		Assert.True(Playing(ClickerSound.alarm));
		Assert.True(TutorialManager.Instance.IsInProgress(Tutorial.TutorialType.NotEnoughHumans));
	}

	[Fact]
	public void TheDrawSkipsLockedTemplatesTheFirstOnTheFirstResetAndTheOneBefore()
	{
		RelaunchWith(Earned + "}");
		Click(Hud("Investors"));
		int first = Detonate();
		// On the first reset the draw can give only index 1 or 2.
		Assert.Contains(first, new[] { 1, 2 });
		Run(6f);
		Click(Hud("Investors"));
		// Closing and reopening the popup gets the button ready again for a second reset.
		Click(Hud("Investors"));
		int second = Detonate();
		Assert.NotEqual(first, second);
		// The second draw must differ from the first and never be index 3.
		Assert.NotEqual(3, second);
	}
}
