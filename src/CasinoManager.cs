using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The casinos (sectors of rooms) in order; the index of a casino is its environment number.
/// </summary>
public class CasinoManager : MonoBehaviour
{
	private static CasinoManager s_instance;

	public List<CasinoController> casinoControllers = new List<CasinoController>();

	public static CasinoManager Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = FindObjectOfType<CasinoManager>();
			}
			return s_instance;
		}
	}

	/// <summary>
	/// The highest index of a casino holding a purchased room; -1 when none does.
	/// </summary>
	public int MaxCasinoPurchased
	{
		get
		{
			for (int i = casinoControllers.Count - 1; i >= 0; --i)
			{
				if (casinoControllers[i].HasPurchasedRoom)
				{
					return i;
				}
			}
			return -1;
		}
	}
}
