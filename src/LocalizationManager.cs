using System;
using System.Collections.Generic;
using UnityEngine;
using MelriLor.Core;

/// <summary>
/// The text table of the resource "Localization" (TSV with a header row: key, text). It loads in
/// Awake, or at the first lookup if that comes first, so wake order does not matter.
/// </summary>
public class LocalizationManager : MonoBehaviour
{
	private const string ResourceName = "Localization";

	private static LocalizationManager s_instance;

	public Action onLocalizationLoaded;

	private readonly Dictionary<string, string> m_texts = new Dictionary<string, string>();
	private bool m_loadTried;

	public static LocalizationManager Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = FindObjectOfType<LocalizationManager>();
			}
			return s_instance;
		}
	}

	private void Awake()
	{
		if (!m_loadTried)
		{
			Load();
		}
	}

	private void Load()
	{
		m_loadTried = true;
		TextAsset asset = Resources.Load(ResourceName) as TextAsset;
		if (asset == null)
		{
			Log.Warning("No " + ResourceName + " resource", this);
			return;
		}

		TSVFileReader reader = new TSVFileReader(asset.text, true);
		for (int row = 0; row < reader.NumRows; ++row)
		{
			string key = reader.GetString(row, 0);
			if (key.Length > 0)
			{
				m_texts[key] = reader.GetString(row, 1);
			}
		}
		if (onLocalizationLoaded != null)
		{
			onLocalizationLoaded();
		}
	}

	/// <summary>
	/// The text of key, or fallback when the table has none.
	/// </summary>
	public string GetLocalizedText(string key, string fallback)
	{
		if (!m_loadTried)
		{
			Load();
		}

		string text;
		if (key != null && m_texts.TryGetValue(key, out text))
		{
			return text;
		}
		return fallback;
	}
}
