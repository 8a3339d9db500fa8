using System;
using System.Collections.Generic;

/// <summary>
/// One "Oddballs" row of the game data.
/// </summary>
public class OddballData
{
	public string Name { get; private set; }

	public Character Resource { get; private set; }

	/// <summary>
	/// The casino (sector) index the oddball lives in.
	/// </summary>
	public int Environment { get; private set; }

	public float GatchaProportion { get; private set; }

	public ClickerConstants.TopicType Room { get; private set; }

	/// <summary>
	/// Percent added to its room's income while its character is in the room.
	/// </summary>
	public double ProfitBonus { get; private set; }

	public void Setup(Dictionary<string, object> row, OddballManager manager)
	{
		object value = null;

		Name = string.Empty;
		if (row.TryGetValue("Name", out value))
		{
			Name = value.ToString();
		}
		if (row.TryGetValue("Environment", out value))
		{
			Environment = JSONTools.ReadInt(value);
		}
		if (row.TryGetValue("GatchaProportion", out value))
		{
			GatchaProportion = JSONTools.ReadFloat(value);
		}
		if (row.TryGetValue("Room", out value))
		{
			Room = (ClickerConstants.TopicType)Enum.Parse(typeof(ClickerConstants.TopicType), value.ToString());
		}
		if (row.TryGetValue("ProfitBonus", out value))
		{
			ProfitBonus = JSONTools.ReadDouble(value);
		}

		Resource = manager.Resources.Get(Name);
	}
}
