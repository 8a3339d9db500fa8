using System;
using UnityEngine;

/// <summary>
/// A collectible character's look: the sprite for each rig node it fills, and its animation.
/// </summary>
public class Character : ScriptableObject
{
	[Serializable]
	public class CharacterDefinition
	{
		/// <summary>
		/// The first definition's Name is the character's key in OddballResourceLibrary.
		/// </summary>
		public string Name;
		/// <summary>
		/// The name of the rig node this definition fills.
		/// </summary>
		public string Node;
		public Sprite Sprite;
	}

	public CharacterDefinition[] Definitions = new CharacterDefinition[0];
	public AnimationClip Animation;
}
