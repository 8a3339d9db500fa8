using UnityEngine;

/// <summary>
/// A room character asset; CharacterPool indexes them by asset name and Environment.
/// </summary>
public class RoomCharacterDefinition : ScriptableObject
{
	public int Environment;
}
