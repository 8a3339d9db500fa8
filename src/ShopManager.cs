/*
 * Finds the scene's ShopManager lazily and passes shop cell data to its list controller; nothing
 * happens when the controller is unassigned or the data is null.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The gold boosts for sale.
/// </summary>
public class ShopManager : MonoBehaviour
{
	private static ShopManager s_instance;

	public DCListController listController;

	public static ShopManager Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = FindObjectOfType<ShopManager>();
			}
			return s_instance;
		}
	}

	public void Setup(List<object> data)
	{
		if (listController != null && data != null)
		{
			listController.SetupListCells(data);
		}
	}
}
