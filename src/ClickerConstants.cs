/// <summary>
/// The game data names these values as strings (Topic, UpgradeType, CashType): keep the names.
/// </summary>
public static class ClickerConstants
{
	public enum Prize
	{
		None,
		Cash,
		Shares,
		Gold,
		Video
	}

	public enum TopicType
	{
		workshop,
		power,
		water,
		food,
		kitchen,
		science,
		training,
		housing,
		hobbies,
		fun
	}

	public enum UpgradeType
	{
		Income,
		InvestorBonus
	}

	public enum CashType
	{
		Cash,
		Gold,
		Mutants
	}
}
