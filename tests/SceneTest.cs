using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Each test starts from an empty scene with no saved profile, builds the game's scene the way the
/// start does and runs its first frame (the game loads its data there). The player acts through
/// clicks and touches only.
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

	private static void DeleteProfile()
	{
		if (File.Exists(ProfilePath))
		{
			File.Delete(ProfilePath);
		}
	}

	private static void Build()
	{
		Scene.Build();
		Player.Frame(Step);
	}

	/// <summary>
	/// Quits and starts the game again, as a returning player (the profile stays).
	/// </summary>
	protected static void Relaunch()
	{
		Player.Reset();
		Build();
	}

	/// <summary>
	/// Starts the game again from a saved profile (JSON text).
	/// </summary>
	protected static void RelaunchWith(string profile)
	{
		File.WriteAllText(ProfilePath, profile);
		Relaunch();
	}

	protected static void Run(float seconds)
	{
		for (float elapsed = 0f; elapsed < seconds - 0.001f; elapsed += Step)
		{
			Player.Frame(Step);
		}
	}

	/// <summary>
	/// The player's click on a button or a toggle, followed by a frame.
	/// </summary>
	protected static void Click(Selectable target)
	{
		if (target is Toggle toggle)
		{
			toggle.OnPointerClick(new PointerEventData(EventSystem.current));
		}
		else
		{
			((Button)target).OnPointerClick(new PointerEventData(EventSystem.current));
		}
		Player.Frame(Step);
	}

	/// <summary>
	/// The button of that name under the object, hidden ones included.
	/// </summary>
	protected static Button ButtonOf(Component parent, string name)
	{
		return parent.GetComponentsInChildren<Button>(true).Single(button => button.name == name);
	}

	/// <summary>
	/// The HUD toggle that opens the popup of that name.
	/// </summary>
	protected static Toggle Hud(string popup)
	{
		return Game._clickerUIController.Buttons.Single(launcher => launcher.PopupName == popup).Button;
	}

	protected static bool Playing(ClickerSound sound)
	{
		return SoundManager.Instance.GetComponentsInChildren<AudioSource>().Any(source => source.isPlaying && source.clip.name == sound.ToString());
	}

	public void Dispose()
	{
		Player.Reset();
		DeleteProfile();
	}
}
