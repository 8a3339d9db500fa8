// Stand-in for the game's analytics service: logs each event and keeps it for the host to read
// (no analytics backend here).
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class ClickerAnalytics : MonoBehaviour
{
	private static ClickerAnalytics m_instance;

	public static ClickerAnalytics Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = FindObjectOfType<ClickerAnalytics>();
			}
			return m_instance;
		}
	}

	/// <summary>
	/// The events reported, e.g. "ReportSocialShare 2 UNKNOWN": the name, then the values
	/// space-separated (numbers in the invariant culture).
	/// </summary>
	public List<string> Events { get; } = new List<string>();

	public void ReportCurrencySpent(double amount, string itemId, string currencyType)
	{
		Record("ReportCurrencySpent", amount, itemId, currencyType);
	}

	public void ReportCurrencyGained(double amount, string source, string currencyType)
	{
		Record("ReportCurrencyGained", amount, source, currencyType);
	}

	public void RecordWheelSpin()
	{
		Record("RecordWheelSpin");
	}

	public void ReportShareClaim()
	{
		Record("ReportShareClaim");
	}

	public void ReportShareShopPurchase(int index)
	{
		Record("ReportShareShopPurchase", index);
	}

	public void ReportSocialShare(int apocalypseIndex, string channel)
	{
		Record("ReportSocialShare", apocalypseIndex, channel);
	}

	private void Record(string name, params object[] values)
	{
		string entry = name;
		foreach (object value in values)
		{
			entry += " " + System.Convert.ToString(value, CultureInfo.InvariantCulture);
		}

		Debug.Log("Analytics: " + entry);
		Events.Add(entry);
	}
}
