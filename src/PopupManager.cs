using UnityEngine;

/// <summary>
/// Finds the popups among its children by GameObject name, hidden ones included.
/// </summary>
public class PopupManager : MonoBehaviour
{
	private static PopupManager s_instance;

	public static PopupManager Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = FindObjectOfType<PopupManager>();
			}
			return s_instance;
		}
	}

	public Popup Get(string name)
	{
		Popup[] popups = GetComponentsInChildren<Popup>(true);
		for (int i = 0; i < popups.Length; i++)
		{
			if (popups[i].gameObject.name == name)
			{
				return popups[i];
			}
		}
		return null;
	}
}
