/// <summary>
/// One collectible character slot: its data from the game data and how many the player owns.
/// </summary>
public class Oddball
{
	public Oddball(int id)
	{
		Id = id;
	}

	public int Id { get; private set; }

	public OddballData Data { get; set; }

	public int NumOwned { get; set; }

	public bool IsValid
	{
		get { return Data != null; }
	}

	public bool IsUnlocked
	{
		get { return NumOwned > 0; }
	}

	/// <summary>
	/// The save key: the data's name, or a name made from the id while there is no data.
	/// </summary>
	public string Key
	{
		get { return Data != null ? Data.Name : "Oddball" + Id; }
	}
}
