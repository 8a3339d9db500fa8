using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A HUD toggle bound to one popup: on opens it, off closes it, and the popup's own exit turns the
/// toggle off.
/// </summary>
public class PopupLauncher : MonoBehaviour
{
	public Toggle Button;
	public string PopupName;
	public ClickerGameController.GameState PopupState;

	private Popup m_popup;

	protected virtual void Awake()
	{
		Button.onValueChanged.AddListener(OnValueChanged);
	}

	public void OpenPopup()
	{
		if (Button.isOn)
		{
			Open(PopupManager.Instance.Get(PopupName));
		}
		else
		{
			// The toggle's listener does the opening.
			Button.isOn = true;
		}
	}

	protected virtual void Open(Popup popup)
	{
		ClickerGameController.Instance.State = PopupState;
		popup.OpenPopup();

		if (m_popup != popup)
		{
			m_popup = popup;
			m_popup.OnExitAnimationStart += OnPopupExit;
		}
	}

	private void OnValueChanged(bool isOn)
	{
		if (isOn)
		{
			Open(PopupManager.Instance.Get(PopupName));
		}
		else
		{
			Close();
		}
	}

	private void Close()
	{
		// The state is Main before the popup closes, so the popup's OnDisable sees where it goes.
		ClickerGameController controller = ClickerGameController.Instance;
		if (controller.State == PopupState)
		{
			controller.State = ClickerGameController.GameState.Main;
		}

		Popup popup = PopupManager.Instance.Get(PopupName);
		if (popup.IsOpen)
		{
			popup.ClosePopup();
		}
	}

	private void OnPopupExit()
	{
		Button.isOn = false;
	}
}
