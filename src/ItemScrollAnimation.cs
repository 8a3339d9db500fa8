/*
 * Slides a row of child screens sideways so one child at a time sits in view, easing the parent's
 * x position along Curve over MaxTime. Next and Previous are ignored while a slide runs or at
 * either end. Each slide blocks UI input and plays a direction animation whose SwapScreens event
 * switches the active child. Input is unblocked two frames after OnAnimationComplete fires.
 * ResetPosition returns to the first child and the x recorded before the first slide.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(StaticLinearLayout))]
public class ItemScrollAnimation : MonoBehaviour {
	public float MaxTime;
	public AnimationCurve Curve;
	public Animation ScreenAnimation;
	public UnityEvent OnAnimationComplete;

	public int CurrentIndex { get; private set; }
	public bool CanScrollNext { get { return CurrentIndex < transform.childCount - 1; } }
	public bool CanScrollPrevious { get { return CurrentIndex > 0; } }

	/// <summary>
	/// Null until the first slide records the starting x, so ResetPosition does nothing before
	/// then.
	/// </summary>
	private float? OriginalPosition { get; set; }

	/// <summary>
	/// -1 means idle; Update advances the slide only while the value is zero or more.
	/// </summary>
	private float ElapsedTime { get; set; }
	private float StartPosition { get; set; }
	private float EndPosition { get; set; }

	private int PreviousIndex { get; set; }

	private void Awake() {
		ElapsedTime = -1;
		OriginalPosition = null;
	}

	public void Next() {
		if(ElapsedTime < 0 && CanScrollNext) {
			StartAnimation(CurrentIndex + 1);
		}
	}

	public void Previous() {
		if(ElapsedTime < 0 && CanScrollPrevious) {
			StartAnimation(CurrentIndex - 1);
		}
	}

	public void ResetPosition() {
		if(OriginalPosition != null) {
			Vector3 localPosition = transform.localPosition;
			localPosition.x = OriginalPosition.Value;
			transform.localPosition = localPosition;
			// A slide cut short still gives back the input it blocked.
			if(ElapsedTime >= 0) {
				ClickerGameController.Instance._clickerUIController.UnblockInput();
			}
			ElapsedTime = -1;
			PreviousIndex = 0;
			CurrentIndex = 0;

			for(int i = 0; i < transform.childCount; ++i) {
				bool active = i == CurrentIndex;
				transform.GetChild(i).gameObject.SetActive(active);
			}
		}
	}

	private void StartAnimation(int newIndex) {
		if(OriginalPosition == null) {
			OriginalPosition = transform.localPosition.x;
		}

		Transform currentContainer = transform.GetChild(CurrentIndex);
		Transform newContainer = transform.GetChild(newIndex);

		ElapsedTime = 0;
		StartPosition = transform.localPosition.x;
		// Moves the parent by the gap between the two children so the new child lands where the
		// old one was. Children at 0 and 800 with the parent at x = 0 give an end of -800.
		EndPosition = StartPosition + currentContainer.localPosition.x - newContainer.localPosition.x;

		PreviousIndex = CurrentIndex;
		CurrentIndex = newIndex;

		// Going back plays screen_left_to_right and going forward plays screen_right_to_left.
		// Calling Stop first restarts a clip that is already playing.
		if(PreviousIndex > CurrentIndex) {
			ScreenAnimation.Stop("screen_left_to_right");
			ScreenAnimation.Play("screen_left_to_right");
		}
		else if(CurrentIndex > PreviousIndex) {
			ScreenAnimation.Stop("screen_right_to_left");
			ScreenAnimation.Play("screen_right_to_left");
		}

		// The outgoing child stays active until SwapScreens deactivates it.
		currentContainer.gameObject.SetActive(true);

		ClickerGameController.Instance._clickerUIController.BlockInput();
	}

	private void EndAnimation() {
		OnAnimationComplete.Invoke();
		ElapsedTime = -1;

		//I want input to be delayed enough to ensure that any pulse animations are finished first
		StartCoroutine(ReenableInput());
	}

	/// <summary>
	/// Waits two end-of-frame points, then releases the block taken in StartAnimation.
	/// </summary>
	private IEnumerator ReenableInput() {
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		ClickerGameController.Instance._clickerUIController.UnblockInput();
	}

	//called from animations
	public void SwapScreens() {
		Transform prevContainer = transform.GetChild(PreviousIndex);
		Transform newContainer = transform.GetChild(CurrentIndex);

		prevContainer.gameObject.SetActive(false);
		newContainer.gameObject.SetActive(true);
	}

	private void Update() {
		if(ElapsedTime >= 0) {
			ElapsedTime += Time.deltaTime;
			// t is clamped to 1, so overshooting MaxTime evaluates the curve's end rather than
			// past it.
			float t = Mathf.Clamp(ElapsedTime / MaxTime, 0, 1);
			float eased = Curve.Evaluate(t);

			Vector3 localPos = transform.localPosition;
			localPos.x = Mathf.Lerp(StartPosition, EndPosition, eased);
			transform.localPosition = localPos;

			if(ElapsedTime >= MaxTime) {
				EndAnimation();
			}
		}
	}
}
