using System;
using UnityEngine;

/// <summary>
/// A screen that opens over the game. Each transition starts here and ends when its animation calls
/// back through ITransitionAnimationHandler; with no TransitionAnimator it ends at once.
/// </summary>
public class Popup : MonoBehaviour, ITransitionAnimationHandler
{
	public Animator TransitionAnimator;

	public event Action OnEnterAnimationStart;
	public event Action OnEnterAnimationEnd;
	public event Action OnReopenAnimationEnd;
	public event Action OnExitAnimationStart;

	public bool IsOpen { get; private set; }

	public void OpenPopup()
	{
		if (IsOpen)
		{
			if (TransitionAnimator != null)
			{
				TransitionAnimator.SetTrigger("reopen");
			}
			else
			{
				OnReopenAnimationComplete();
			}
			return;
		}

		IsOpen = true;
		// Activated first so the popup's own components wake and subscribe before the events.
		gameObject.SetActive(true);
		if (OnEnterAnimationStart != null)
		{
			OnEnterAnimationStart();
		}

		if (TransitionAnimator != null)
		{
			TransitionAnimator.SetTrigger("enter");
		}
		else
		{
			OnEnterAnimationComplete();
		}
	}

	public void ClosePopup()
	{
		if (!IsOpen)
		{
			return;
		}

		IsOpen = false;
		if (OnExitAnimationStart != null)
		{
			OnExitAnimationStart();
		}

		if (TransitionAnimator != null)
		{
			TransitionAnimator.SetTrigger("exit");
		}
		else
		{
			OnExitAnimationComplete();
		}
	}

	public void OnEnterAnimationComplete()
	{
		if (OnEnterAnimationEnd != null)
		{
			OnEnterAnimationEnd();
		}
	}

	public void OnReopenAnimationComplete()
	{
		if (OnReopenAnimationEnd != null)
		{
			OnReopenAnimationEnd();
		}
	}

	public void OnExitAnimationComplete()
	{
		gameObject.SetActive(false);
	}
}
