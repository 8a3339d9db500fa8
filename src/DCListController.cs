using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// CellCount cells made from CellTemplate under Content, each showing one item of ListItems; a
/// bought cell takes the next item not yet placed. CurrentIndex is where that item is looked for.
/// </summary>
public class DCListController : MonoBehaviour
{
	/// <summary>
	/// A prefab holding a DCListObjectController (or a subclass).
	/// </summary>
	public GameObject CellTemplate;
	public Transform Content;
	public int CellCount = 15;

	private readonly List<DCListObjectController> m_cells = new List<DCListObjectController>();
	private readonly List<IListItem> m_items = new List<IListItem>();
	private List<DCListItem> m_listItems = new List<DCListItem>();
	private Vector3 m_contentStartPosition;

	/// <summary>
	/// The cells.
	/// </summary>
	public List<IListItem> Items
	{
		get { return m_items; }
	}

	/// <summary>
	/// The data, in the order the cells take it.
	/// </summary>
	public List<DCListItem> ListItems
	{
		get { return m_listItems; }
	}

	public int CurrentIndex { get; set; }

	/// <summary>
	/// Makes the cells and places the items in them in order; cells beyond the items hide.
	/// </summary>
	public void SetupListCells(List<DCListItem> items)
	{
		m_listItems = items;
		m_contentStartPosition = Content.localPosition;

		for (int i = 0; i < CellCount; i++)
		{
			GameObject cellObject = Instantiate(CellTemplate);
			cellObject.transform.SetParent(Content, false);
			DCListObjectController cell = cellObject.GetComponent<DCListObjectController>();
			cell.ListController = this;
			m_cells.Add(cell);
			Items.Add(cell);
		}
		PlaceItems();
	}

	/// <summary>
	/// The same from the rows of the game data, each item's Index its row.
	/// </summary>
	public void SetupListCells(List<object> rows)
	{
		List<DCListItem> items = new List<DCListItem>();
		for (int i = 0; i < rows.Count; i++)
		{
			DCListItem item = new DCListItem();
			item.SetData(rows[i] as Dictionary<string, object>);
			item.Index = i;
			items.Add(item);
		}
		SetupListCells(items);
	}

	/// <summary>
	/// Marks every item unbought and places them in the cells again from the first. scrollToTop
	/// puts Content back where it stood when the list was made.
	/// </summary>
	public void ResetListCells(bool scrollToTop)
	{
		for (int i = 0; i < ListItems.Count; i++)
		{
			ListItems[i].ResetData();
		}

		PlaceItems();

		if (scrollToTop)
		{
			Content.localPosition = m_contentStartPosition;
		}
	}

	/// <summary>
	/// The items' purchase states, each under its ObjectId.
	/// </summary>
	public Dictionary<string, object> ToDictionary()
	{
		Dictionary<string, object> data = new Dictionary<string, object>();
		for (int i = 0; i < ListItems.Count; i++)
		{
			ListItems[i].ToDictionary(data);
		}
		return data;
	}

	/// <summary>
	/// Reads the purchase states saved by ToDictionary and places the unbought items in the cells
	/// again.
	/// </summary>
	public void FromDictionary(Dictionary<string, object> data)
	{
		object value;
		for (int i = 0; i < ListItems.Count; i++)
		{
			if (data.TryGetValue(ListItems[i].ObjectId, out value))
			{
				ListItems[i].FromDictionary(value as Dictionary<string, object>);
			}
		}
		PlaceItems();
	}

	private void PlaceItems()
	{
		CurrentIndex = 0;
		for (int i = 0; i < m_cells.Count; i++)
		{
			DCListItem item = TakeNextItem();
			if (item != null)
			{
				m_cells[i].SetData(item);
			}
			else
			{
				m_cells[i].Hide();
			}
		}
	}

	/// <summary>
	/// The next unbought item from CurrentIndex on, with CurrentIndex moved past it; null when none
	/// is left.
	/// </summary>
	public DCListItem TakeNextItem()
	{
		for (; CurrentIndex < ListItems.Count; CurrentIndex++)
		{
			if (!ListItems[CurrentIndex].IsPurchased)
			{
				DCListItem item = ListItems[CurrentIndex];
				CurrentIndex++;
				return item;
			}
		}
		return null;
	}

	/// <summary>
	/// Rewrites the texts of every cell that shows an item.
	/// </summary>
	public void Refresh()
	{
		for (int i = 0; i < m_cells.Count; i++)
		{
			if (m_cells[i].Data != null)
			{
				m_cells[i].Refresh();
			}
		}
	}
}
