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
			List<DCListItem> items = new List<DCListItem>();
			for (int i = 0; i < data.Count; i++)
			{
				DCListItem item = new DCListItem();
				item.SetData(data[i] as Dictionary<string, object>);
				item.Index = i;
				items.Add(item);
			}
			listController.SetupListCells(items);
		}
	}
}
