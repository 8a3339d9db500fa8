using UnityEngine.UI;

public static class TextExtensions
{
	/// <summary>
	/// Shows the localized text of key (the key itself when the table has none), formatted with
	/// args when there are any. An empty key empties the text.
	/// </summary>
	public static void SetText(this Text text, string key, params object[] args)
	{
		if (string.IsNullOrEmpty(key))
		{
			text.text = string.Empty;
			return;
		}

		string localized = LocalizationManager.Instance.GetLocalizedText(key, key);
		if (args != null && args.Length > 0)
		{
			localized = string.Format(localized, args);
		}
		text.text = localized;
	}
}
