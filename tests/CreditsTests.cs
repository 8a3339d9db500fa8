/*
 * Checks the credits popup: the rows built from the credits data, in order, and the automatic
 * upward roll that starts over at the top. Rows flattens the scroll content into prefab-name:text
 * strings so a whole list can be compared at once. RollTime is the content height divided by the
 * scroll speed.
 */
using System.Collections.Generic;
using MelriLor.Core;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CreditsTests : SceneTest
{
	private static ScrollRect Scroll
	{
		get { return PopupManager.Instance.Get("Credits").GetComponent<ScrollRect>(); }
	}

	/// <summary>
	/// Seconds the roll takes from the top to the end.
	/// </summary>
	private static float RollTime
	{
		get { return ((RectTransform)Scroll.content).sizeDelta.y / Scroll.GetComponent<Credits>().ScrollSpeed; }
	}

	/// <summary>
	/// Each row as its prefab's name and its text.
	/// </summary>
	private static List<string> Rows()
	{
		List<string> rows = new List<string>();
		foreach (Transform row in Scroll.content)
		{
			// Instantiated rows carry a "(Clone)" suffix, which is stripped so the names match the
			// prefabs; rows with empty text come out as "Name:".
			rows.Add(row.name.Replace("(Clone)", "") + ":" + row.GetComponentInChildren<Text>().text);
		}
		return rows;
	}

	[Fact]
	public void TheCreditsShowTheDataInOrderAndScrollUp()
	{
		Click(Hud("Credits"));

		List<string> expected = new List<string>
		{
			"CreditsHeader:", "CreditsTitle:Credits", "CreditsTitle:Design", "CreditsEntry:A. Designer", "CreditsEntry:B. Artist",
			"CreditsSpace:", "CreditsTitle:Programming", "CreditsEntry:C. Coder", "CreditsCopyright:(c) 2026 The Studio\nAll rights reserved",
		};
		// The version row appears only when the app version is known.
		if (Parameters.AppVersion != Parameters.UnknownParamString)
		{
			expected.Add("CreditsEntry:Version " + Parameters.AppVersion);
		}
		expected.Add("CreditsFooter:");
		Assert.Equal(expected, Rows());
		// After the opening frame the roll has moved by Step / RollTime. For example, with a 20 s
		// roll and a 0.02 s step the position is 0.999.
		Assert.Equal(1f - Step / RollTime, Scroll.verticalNormalizedPosition, 5);
	}

	[Fact]
	public void TheCreditsStartOverAtTheTopAfterTheEndAndOnReopening()
	{
		Click(Hud("Credits"));
		List<string> rows = Rows();
		Run(RollTime - 0.5f);
		Assert.InRange(Scroll.verticalNormalizedPosition, 0f, 0.02f);
		// Half a second after nearly reaching the bottom, the roll has wrapped back to the top.
		Run(0.5f);
		Assert.InRange(Scroll.verticalNormalizedPosition, 0.99f, 1f);

		Run(10f);
		Click(Hud("Credits"));
		// The first click closes the popup and the second reopens it, which must restart the roll
		// and rebuild the same rows.
		Click(Hud("Credits"));
		Assert.Equal(1f - Step / RollTime, Scroll.verticalNormalizedPosition, 5);
		Assert.Equal(rows, Rows());
	}
}
