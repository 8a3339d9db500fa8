using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The error message popup, on the popup named "Message".
/// </summary>
public class MessagePopup : MonoBehaviour
{
	private const string PopupName = "Message";

	public Text Title;
	public Text Message;

	/// <summary>
	/// Each key is its own fallback when the table has no text for it.
	/// </summary>
	public static void ShowErrorMessage(string messageKey, string titleKey)
	{
		Popup popup = PopupManager.Instance.Get(PopupName);
		MessagePopup messagePopup = popup.GetComponent<MessagePopup>();

		LocalizationManager localization = LocalizationManager.Instance;
		messagePopup.Title.text = localization.GetLocalizedText(titleKey, titleKey);
		messagePopup.Message.text = localization.GetLocalizedText(messageKey, messageKey);

		popup.OpenPopup();
	}

	public void OnOkClicked()
	{
		GetComponent<Popup>().ClosePopup();
	}
}
