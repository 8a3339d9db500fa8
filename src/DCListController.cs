using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A list of cells made from CellTemplate under Content, each showing one item of ListItems.
/// CurrentIndex is where the next item to place is looked for.
/// </summary>
public class DCListController : MonoBehaviour
{
	/// <summary>
	/// A prefab holding a DCListObjectController (or a subclass).
	/// </summary>
	public GameObject CellTemplate;
	public Transform Content;

	private readonly List<DCListObjectController> m_cells = new List<DCListObjectController>();
	private Vector3 m_contentStartPosition;

	/// <summary>
	/// The cells.
	/// </summary>
	public List<IListItem> Items { get; private set; } = new List<IListItem>();

	/// <summary>
	/// The data, in the order the cells take it.
	/// </summary>
	public List<DCListItem> ListItems { get; private set; } = new List<DCListItem>();

	public int CurrentIndex { get; set; }

	/// <summary>
	/// Makes one cell per item, each showing the item in order.
	/// </summary>
	public void SetupListCells(List<DCListItem> items)
	{
		ListItems = items;
		m_contentStartPosition = Content.localPosition;

		for (int i = 0; i < items.Count; i++)
		{
			GameObject cellObject = Instantiate(CellTemplate);
			cellObject.transform.SetParent(Content, false);
			DCListObjectController cell = cellObject.GetComponent<DCListObjectController>();
			cell.ListController = this;
			m_cells.Add(cell);
			Items.Add(cell);
			cell.SetData(items[i]);
		}
		CurrentIndex = items.Count;
	}

	/// <summary>
	/// Marks every item unbought and places them in the cells again from the first; cells beyond
	/// the items hide. scrollToTop puts Content back where it stood when the list was made.
	/// </summary>
	public void ResetListCells(bool scrollToTop)
	{
		for (int i = 0; i < ListItems.Count; i++)
		{
			ListItems[i].ResetData();
		}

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

		if (scrollToTop)
		{
			Content.localPosition = m_contentStartPosition;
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
