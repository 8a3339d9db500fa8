/*
 * When home is pressed, any popup launcher toggled on is closed by sending it a simulated click.
 * Every scroll rect cached at Start is then scrolled to its top.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class HomeButton : MonoBehaviour
{

	private List<SproingyScrollRect> scrolls;

	void Start()
	{
		scrolls = new List<SproingyScrollRect>();
		foreach (CasinoController controller in CasinoManager.Instance.casinoControllers)
		{
			// Passing true finds the rect even when it sits on an inactive child.
			SproingyScrollRect scroll = controller.GetComponentInChildren<SproingyScrollRect>(true);
			if (scroll != null)
			{
				scrolls.Add(scroll);
			}
		}
	}

	public void OnHomePressed()
	{
		foreach (PopupLauncher button in ClickerGameController.Instance._clickerUIController.Buttons)
		{
			if (button.Button.isOn)
			{
				button.Button.OnPointerClick(new PointerEventData(EventSystem.current));
			}
		}
		foreach (SproingyScrollRect scroll in scrolls)
		{
			// A vertical normalized position of 1 is the top edge of the scroll range.
			scroll.verticalNormalizedPosition = 1.0f;
		}
	}
}
