using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A list cell showing one DCListItem (Data). Its IListItem members read and write that item, so a
/// purchase through the cell marks the item itself. A cell with no item (hidden) has nothing to
/// sell: it reads as purchased, with no price.
/// </summary>
public class DCListObjectController : MonoBehaviour, IListItem
{
	public Image IconImage;
	public Button PurchaseButton;
	public Text NameText;
	public Text PriceText;

	protected bool m_isPurchaseable;
	protected int m_upgradeIndex;

	private bool m_canBeShown = true;

	public DCListItem Data { get; private set; }

	/// <summary>
	/// The list that placed this cell; it hands the cell its next item after a purchase.
	/// </summary>
	public DCListController ListController { get; internal set; }

	#region IListItem

	public string ObjectId
	{
		get { return Data != null ? Data.ObjectId : null; }
		set
		{
			if (Data != null)
			{
				Data.ObjectId = value;
			}
		}
	}

	public string ItemName
	{
		get { return Data != null ? Data.ItemName : null; }
		set
		{
			if (Data != null)
			{
				Data.ItemName = value;
			}
		}
	}

	public ClickerConstants.TopicType ItemTopic
	{
		get { return Data != null ? Data.ItemTopic : default(ClickerConstants.TopicType); }
		set
		{
			if (Data != null)
			{
				Data.ItemTopic = value;
			}
		}
	}

	public ClickerConstants.UpgradeType UpgradeType
	{
		get { return Data != null ? Data.UpgradeType : default(ClickerConstants.UpgradeType); }
		set
		{
			if (Data != null)
			{
				Data.UpgradeType = value;
			}
		}
	}

	public ClickerConstants.CashType CashType
	{
		get { return Data != null ? Data.CashType : default(ClickerConstants.CashType); }
		set
		{
			if (Data != null)
			{
				Data.CashType = value;
			}
		}
	}

	public double Reward
	{
		get { return Data != null ? Data.Reward : 0; }
		set
		{
			if (Data != null)
			{
				Data.Reward = value;
			}
		}
	}

	public double Price
	{
		get { return Data != null ? Data.Price : 0; }
		set
		{
			if (Data != null)
			{
				Data.Price = value;
			}
		}
	}

	public bool IsPurchased
	{
		get { return Data == null || Data.IsPurchased; }
		set
		{
			if (Data != null)
			{
				Data.IsPurchased = value;
			}
		}
	}

	/// <summary>
	/// Makes an item from the game data row and shows it.
	/// </summary>
	public virtual void SetData(Dictionary<string, object> data)
	{
		DCListItem item = new DCListItem();
		item.SetData(data);
		Data = item;
		LoadImage(data);
		Refresh();
		gameObject.SetActive(true);
	}

	public void ResetData()
	{
		if (Data != null)
		{
			Data.ResetData();
		}
	}

	public virtual void ToDictionary(Dictionary<string, object> data)
	{
		if (Data != null)
		{
			Data.ToDictionary(data);
		}
	}

	public virtual void FromDictionary(Dictionary<string, object> data)
	{
		if (Data != null)
		{
			Data.FromDictionary(data);
		}
	}

	#endregion

	public virtual bool IsPurchaseable
	{
		get { return m_isPurchaseable; }
		set
		{
			m_isPurchaseable = value;
			if (PurchaseButton != null)
			{
				PurchaseButton.interactable = value;
			}
		}
	}

	/// <summary>
	/// Shown only while true and holding an item.
	/// </summary>
	public bool CanBeShown
	{
		get { return m_canBeShown; }
		set
		{
			m_canBeShown = value;
			gameObject.SetActive(value && Data != null);
		}
	}

	protected virtual void Awake()
	{
		if (PurchaseButton != null)
		{
			PurchaseButton.onClick.AddListener(OnPurchaseClicked);
		}
	}

	public virtual void Update()
	{
		IsPurchaseable = UpdatePurchaseable();
	}

	/// <summary>
	/// Shows the item: the cell keeps it and writes its texts.
	/// </summary>
	public virtual void SetData(DCListItem data)
	{
		Data = data;
		m_upgradeIndex = data.Index;
		LoadImage(data);
		Refresh();
		gameObject.SetActive(true);
	}

	public virtual void Refresh()
	{
		if (NameText != null)
		{
			NameText.text = ItemName;
		}
		if (PriceText != null)
		{
			ClickerHelpers.PrettyPrintDoubleWithLabelStrippingZeros(Price, PriceText, 0, false);
		}
	}

	/// <summary>
	/// True when the item is not bought yet and the balance of its cash type covers the price.
	/// </summary>
	public virtual bool UpdatePurchaseable()
	{
		return !IsPurchased && Balance() >= Price;
	}

	/// <summary>
	/// Spends the price in the item's cash type; false, with nothing spent, when the balance is short.
	/// </summary>
	public virtual bool AttemptPurchase()
	{
		if (Balance() < Price)
		{
			return false;
		}

		switch (CashType)
		{
			case ClickerConstants.CashType.Cash:
				ClickerGameController.Instance.CurrentCashTotal -= Price;
				return true;
			case ClickerConstants.CashType.Gold:
				ClickerGameController.Instance.AddGold(-Price);
				return true;
			default:
				return InvestorManager.Instance.RemoveInvestors(Price);
		}
	}

	/// <summary>
	/// The buy button's handler: a successful purchase marks the item bought and applies it, then
	/// the cell takes the list's next unplaced, unbought item or hides.
	/// </summary>
	public void OnPurchaseClicked()
	{
		if (!UpdatePurchaseable() || !AttemptPurchase())
		{
			return;
		}

		IsPurchased = true;
		ApplyUpgrade();

		DCListItem next = ListController != null ? ListController.TakeNextItem() : null;
		if (next != null)
		{
			SetData(next);
		}
		else
		{
			Hide();
		}
	}

	public void Hide()
	{
		Data = null;
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Hook for cells with an icon source; the base cell has none.
	/// </summary>
	protected virtual void LoadImage(Dictionary<string, object> data)
	{
	}

	/// <summary>
	/// Hook for cells with an icon source; the base cell has none.
	/// </summary>
	protected virtual void LoadImage(DCListItem data)
	{
	}

	protected virtual void ApplyUpgrade()
	{
		ClickerGameController.Instance.UpgradePurchased(this, false);
	}

	private double Balance()
	{
		switch (CashType)
		{
			case ClickerConstants.CashType.Cash:
				return ClickerGameController.Instance.CurrentCashTotal;
			case ClickerConstants.CashType.Gold:
				return ClickerGameController.Instance.CurrentGoldTotal;
			default:
				return InvestorManager.Instance.CurrentInvestorTotal;
		}
	}
}
