using UnityEngine;

public class SettingsManager : MonoBehaviour
{
	private static SettingsManager s_instance;

	/// <summary>
	/// The investor bonus a fresh or reset game starts with.
	/// </summary>
	public double StartingInvestorBonus = 2;

	public static SettingsManager Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = FindObjectOfType<SettingsManager>();
			}
			return s_instance;
		}
	}
}
