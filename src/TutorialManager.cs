using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs one tutorial at a time. A started tutorial waits on the player until StopTutorial
/// completes it; a completed tutorial never starts again.
/// </summary>
public class TutorialManager : MonoBehaviour
{
	public enum Unlockable
	{
		PresentsWithCoins,
		PresentsWithShares,
		PresentsWithGold
	}

	private static TutorialManager s_instance;

	public event Action<Tutorial> OnTutorialStarted;
	public event Action<Tutorial> OnTutorialWaiting;
	public event Action<Tutorial> OnTutorialEnded;

	private readonly HashSet<Tutorial.TutorialType> m_complete = new HashSet<Tutorial.TutorialType>();

	public static TutorialManager Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = FindObjectOfType<TutorialManager>();
			}
			return s_instance;
		}
	}

	/// <summary>
	/// The running tutorial, or null.
	/// </summary>
	public Tutorial CurrentTutorial { get; private set; }

	/// <summary>
	/// Does nothing when the tutorial is complete or already running; a different running one is
	/// completed first.
	/// </summary>
	public void StartTutorial(Tutorial.TutorialType type)
	{
		if (IsComplete(type) || IsInProgress(type))
		{
			return;
		}

		if (CurrentTutorial != null)
		{
			StopTutorial(CurrentTutorial.Type);
		}

		Tutorial tutorial = new Tutorial(type);
		CurrentTutorial = tutorial;
		if (OnTutorialStarted != null)
		{
			OnTutorialStarted(tutorial);
		}
		if (OnTutorialWaiting != null)
		{
			OnTutorialWaiting(tutorial);
		}
	}

	/// <summary>
	/// Completes the tutorial if it is the running one.
	/// </summary>
	public void StopTutorial(Tutorial.TutorialType type)
	{
		if (!IsInProgress(type))
		{
			return;
		}

		Tutorial tutorial = CurrentTutorial;
		m_complete.Add(type);
		CurrentTutorial = null;
		if (OnTutorialEnded != null)
		{
			OnTutorialEnded(tutorial);
		}
	}

	public bool IsInProgress(Tutorial.TutorialType type)
	{
		return CurrentTutorial != null && CurrentTutorial.Type == type;
	}

	public bool IsComplete(Tutorial.TutorialType type)
	{
		return m_complete.Contains(type);
	}

	/// <summary>
	/// Presents give cash from the start, and shares and gold once the player has had a doomsday.
	/// </summary>
	public bool IsUnlocked(Unlockable unlockable)
	{
		return unlockable == Unlockable.PresentsWithCoins || ClickerGameController.Instance.LifeTimeResets > 0;
	}
}
