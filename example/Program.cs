/*
 * Runs the game headless: it builds the scene, then calls Player.Frame in steps of 1/30 s for the
 * requested number of seconds and prints the cash, gold and mutant totals.
 */
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	private const float FrameTime = 1f / 30f;

	public static int Main(string[] args)
	{
		float seconds = 3f;
		// The duration defaults to 3 s. The first argument overrides it and is parsed with
		// invariant culture, so "2.5" means two and a half seconds.
		if (args.Length > 0)
		{
			seconds = float.Parse(args[0], CultureInfo.InvariantCulture);
		}

		Scene.Build();
		// Float steps accumulate, so 3 s gives about 90 frames.
		for (float elapsed = 0f; elapsed < seconds; elapsed += FrameTime)
		{
			Player.Frame(FrameTime);
		}

		ClickerGameController game = ClickerGameController.Instance;
		Console.WriteLine("Ran {0} s: cash {1}, gold {2}, mutants {3}", seconds, game.CurrentCashTotal, game.CurrentGoldTotal, InvestorManager.Instance.CurrentInvestorTotal);
		return 0;
	}
}
