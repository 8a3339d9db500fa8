/*
 * Shows a shared error popup: ShowErrorMessage fetches it by name from PopupManager, writes the
 * title and message texts, then opens it, and the OK button closes it again.
 */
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

	public static void ShowErrorMessage(string messageKey, string titleKey)
	{
		Popup popup = PopupManager.Instance.Get(PopupName);
		MessagePopup messagePopup = popup.GetComponent<MessagePopup>();

		messagePopup.Title.SetText(titleKey);
		messagePopup.Message.SetText(messageKey);

		popup.OpenPopup();
	}

	public void OnOkClicked()
	{
		GetComponent<Popup>().ClosePopup();
	}
}
