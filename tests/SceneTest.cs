using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Each test starts from an empty scene with no saved profile, builds the game's scene the way the
/// start does and runs its first frame (the game loads its data there).
/// </summary>
public abstract class SceneTest : IDisposable
{
	protected const float Step = 0.1f;

	protected SceneTest()
	{
		Player.Reset();
		DeleteProfile();
		UnityEngine.Random.InitState(1234);
		Build();
	}

	protected static ClickerGameController Game
	{
		get { return ClickerGameController.Instance; }
	}

	protected static string ProfilePath
	{
		get { return Path.Combine(Application.persistentDataPath, "profile.json"); }
	}

	protected static void DeleteProfile()
	{
		if (File.Exists(ProfilePath))
		{
			File.Delete(ProfilePath);
		}
	}

	protected static void Build()
	{
		Scene.Build();
		Player.Frame(Step);
	}

	protected static void Rebuild()
	{
		Player.Reset();
		Build();
	}

	protected static void Run(float seconds)
	{
		for (float elapsed = 0f; elapsed < seconds - 0.001f; elapsed += Step)
		{
			Player.Frame(Step);
		}
	}

	public void Dispose()
	{
		Player.Reset();
		DeleteProfile();
	}
}
