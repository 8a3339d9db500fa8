/// <summary>
/// Holds EvoState, whose only value is Normal.
/// </summary>
public static class CharacterEvolutionMappings
{
	public enum EvoState
	{
		Normal,
	}
}
