using UnityEngine;

/// <summary>
/// Pages the main screens one at a time, for the swipe gesture.
/// </summary>
public class ArrowSelector : MonoBehaviour
{
	public ItemScrollAnimation Screens;

	public void ShiftLeft()
	{
		Screens.Previous();
	}

	public void ShiftRight()
	{
		Screens.Next();
	}
}
