/*
 * Detects a horizontal one-finger swipe while the static SwipeEnabled flag is set, and shifts the
 * arrow selector at most once per touch.
 */
using UnityEngine;

public class SwipeGesture : MonoBehaviour
{
	public static bool SwipeEnabled = false;

	private Vector2 initialTouchPos = new Vector2();
	private float initialTime = 0.0f;
	private float swipePixels;
	private bool doSwipe = false;

	// Use this for initialization
	void Awake ()
	{
		// The threshold is 20% of screen width with a minimum of 32 px: a width of 1080 gives 216,
		// and a width of 100 gives 32.
		swipePixels = Mathf.Max (32.0f, (Screen.width) * 0.2f);
		doSwipe = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (!SwipeEnabled)
			return;

		if (Input.touchCount > 0) 
		{
			Touch touch = Input.GetTouch (0);
			if (touch.phase == TouchPhase.Began) 
			{
				initialTouchPos = touch.position;
				initialTime = Time.realtimeSinceStartup; 
				doSwipe = true;
			}
			if (doSwipe && touch.phase == TouchPhase.Moved)	
			{
				PerformSwipe (touch.position);
			}
		}
	}

	private void PerformSwipe (Vector2 pos)
	{
		// A slow or mostly vertical drag restarts measurement from the current point instead of
		// ending the gesture.
		if (Time.realtimeSinceStartup - initialTime > 3.0f) 	// Too slow
		{
			initialTouchPos = pos;
			initialTime = Time.realtimeSinceStartup; 
			return;
		}
		Vector2 delta = pos - initialTouchPos;
		float ax = Mathf.Abs (delta.x);
		if (ax > swipePixels) {
			// A 300 px horizontal move with 250 px of vertical movement exceeds 225, so it counts
			// as vertical.
			if (Mathf.Abs (delta.y) > (0.75f * ax)) 
			{
				initialTouchPos = pos;
				initialTime = Time.realtimeSinceStartup; 
				return;
			}
			// Clearing doSwipe blocks further shifts until a new touch begins.
			doSwipe = false;
			if (delta.x > 0.0f)
				ClickerGameController.Instance.arrowSelector.ShiftLeft ();
			else 
				ClickerGameController.Instance.arrowSelector.ShiftRight ();
		}
	}


}
