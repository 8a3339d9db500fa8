using UnityEngine;

/// <summary>
/// Sits on the oddball rig; holds the character the rig shows.
/// </summary>
public class CharacterAudio : MonoBehaviour
{
	public Character Character;
}
