using System.Collections.Generic;
using System.Linq;
using MelriLor.Core;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CreditsTests : SceneTest
{
	private static PopupLauncher Launcher
	{
		get { return Game._clickerUIController.Buttons.First(button => button.PopupName == "Credits"); }
	}

	private static ScrollRect Scroll
	{
		get { return PopupManager.Instance.Get("Credits").GetComponent<ScrollRect>(); }
	}

	/// <summary>
	/// Opens the credits (they build their rows when they first wake) with that app version.
	/// </summary>
	private static void Open(string version)
	{
		string previous = Parameters.AppVersion;
		Parameters.AppVersion = version;
		try
		{
			Launcher.Button.isOn = true;
		}
		finally
		{
			Parameters.AppVersion = previous;
		}
	}

	private static List<string> Rows()
	{
		List<string> rows = new List<string>();
		foreach (Transform row in Scroll.content)
		{
			rows.Add(row.name.Replace("(Clone)", "") + ":" + row.GetComponentInChildren<Text>().text);
		}
		return rows;
	}

	[Fact]
	public void TheCreditsShowTheDataInOrderAndScrollInALoop()
	{
		Open("1.2.3");

		Assert.Equal(new[]
		{
			"CreditsHeader:", "CreditsTitle:Credits", "CreditsTitle:Design", "CreditsEntry:A. Designer", "CreditsEntry:B. Artist",
			"CreditsSpace:", "CreditsTitle:Programming", "CreditsEntry:C. Coder",
			"CreditsCopyright:(c) 2026 The Studio\nAll rights reserved", "CreditsEntry:Version 1.2.3", "CreditsFooter:",
		}, Rows());
		Assert.Equal(1f, Scroll.verticalNormalizedPosition);

		Run(1f);
		Assert.Equal(1f - 50f / 2000f, Scroll.verticalNormalizedPosition, 4);

		Scroll.verticalNormalizedPosition = 0.001f;
		Run(Step);
		Assert.Equal(1f, Scroll.verticalNormalizedPosition);
	}

	[Fact]
	public void WithNoKnownVersionThereIsNoVersionRowAndReloadingOrReopeningBuildsNothingTwice()
	{
		Open(Parameters.UnknownParamString);
		List<string> rows = Rows();
		Assert.DoesNotContain(rows, row => row.Contains("Version"));
		Assert.Equal("CreditsFooter:", rows.Last());

		Run(1f);
		PopupManager.Instance.Get("Credits").GetComponent<Credits>().Reload();
		Assert.Equal(rows, Rows());
		Assert.Equal(1f, Scroll.verticalNormalizedPosition);

		Run(1f);
		Launcher.Button.isOn = false;
		Assert.False(PopupManager.Instance.Get("Credits").gameObject.activeSelf);
		Open("1.2.3");
		Assert.Equal(rows, Rows());
		Assert.Equal(1f, Scroll.verticalNormalizedPosition);
	}
}
