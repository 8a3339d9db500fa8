using System;
using System.Collections.Generic;

/// <summary>
/// One row of list data (an investor upgrade, a room upgrade or a gold boost) and whether it has
/// been bought.
/// </summary>
public class DCListItem : IListItem
{
	public string ObjectId { get; set; }
	public string ItemName { get; set; }
	public ClickerConstants.TopicType ItemTopic { get; set; }
	public ClickerConstants.UpgradeType UpgradeType { get; set; }
	public ClickerConstants.CashType CashType { get; set; }
	public double Reward { get; set; }
	public double Price { get; set; }
	public bool IsPurchased { get; set; }

	/// <summary>
	/// Position of the row in the game data list.
	/// </summary>
	public int Index { get; set; }

	/// <summary>
	/// Sprite name of the item's icon.
	/// </summary>
	public string Image { get; set; }

	public void SetData(Dictionary<string, object> gameData)
	{
		ObjectId = gameData["ObjectId"].ToString();
		ItemName = gameData["ItemName"].ToString();
		ItemTopic = (ClickerConstants.TopicType)Enum.Parse(typeof(ClickerConstants.TopicType), gameData["Topic"].ToString());
		UpgradeType = (ClickerConstants.UpgradeType)Enum.Parse(typeof(ClickerConstants.UpgradeType), gameData["UpgradeType"].ToString());
		CashType = (ClickerConstants.CashType)Enum.Parse(typeof(ClickerConstants.CashType), gameData["CashType"].ToString());
		Reward = JSONTools.ReadDouble(gameData["Reward"]);
		Price = JSONTools.ReadDouble(gameData["Price"]);
		Image = gameData["Image"].ToString();
	}

	public void ResetData()
	{
		IsPurchased = false;
	}

	public void ToDictionary(Dictionary<string, object> data)
	{
		Dictionary<string, object> subData = new Dictionary<string, object>();
		subData.Add("IsPurchased", IsPurchased);
		data.Add(ObjectId, subData);
	}

	public void FromDictionary(Dictionary<string, object> data)
	{
		object value = null;
		if (data.TryGetValue("IsPurchased", out value))
		{
			IsPurchased = Convert.ToBoolean(value);
		}
	}
}
