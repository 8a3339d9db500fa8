/*
 * Drives one shared yes/no dialog. ShowYesNoDialog fills the texts, stores the yes callback and
 * the confirm sound, and opens the popup. Either button closes it, but only Yes plays the stored
 * sound and then runs the stored callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The yes/no dialog, on the popup named "Dialog". It starts hidden, so Instance is found through
/// PopupManager rather than FindObjectOfType.
/// </summary>
public class PopupDialog : MonoBehaviour
{
	private const string PopupName = "Dialog";

	private static PopupDialog s_instance;

	public Text Title;
	public Text Description;
	public Text Sections;

	/// <summary>
	/// Kept until the next ShowYesNoDialog call overwrites it, so showing the dialog again before
	/// an answer drops the earlier callback.
	/// </summary>
	private Action m_onYes;
	private ClickerSound m_confirmSound;

	public static PopupDialog Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = PopupManager.Instance.Get(PopupName).GetComponent<PopupDialog>();
			}
			return s_instance;
		}
	}

	public void ShowYesNoDialog(string title, string description, string sections, Action onYes, bool isImportantMessage, ClickerSound confirmSound)
	{
		Title.text = title;
		Description.text = description;
		Sections.text = sections;
		Sections.gameObject.SetActive(!string.IsNullOrEmpty(sections));

		m_onYes = onYes;
		m_confirmSound = confirmSound;

		GetComponent<Popup>().OpenPopup();
	}

	public void OnYesClicked()
	{
		SoundManager.Instance.PlaySoundType(m_confirmSound, 1f);
		GetComponent<Popup>().ClosePopup();
		if (m_onYes != null)
		{
			m_onYes();
		}
	}

	public void OnNoClicked()
	{
		GetComponent<Popup>().ClosePopup();
	}
}
