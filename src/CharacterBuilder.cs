using UnityEngine;

/// <summary>
/// Sits on the oddball rig prefab; dresses its nodes from a Character.
/// </summary>
public class CharacterBuilder : MonoBehaviour
{
	public const string OddballRigAsset = "Characters/OddballRig";

	/// <summary>
	/// The rig nodes, each with a SpriteRenderer; a definition names its node by GameObject name.
	/// </summary>
	public Transform[] Nodes;

	public void CullUnusedNodes(Character character)
	{
		for (int i = 0; i < Nodes.Length; ++i)
		{
			Nodes[i].gameObject.SetActive(IsNodeUsed(character, Nodes[i].name));
		}
	}

	public void Build(Character character, CharacterEvolutionMappings.EvoState state)
	{
		for (int i = 0; i < character.Definitions.Length; ++i)
		{
			Character.CharacterDefinition definition = character.Definitions[i];
			Transform node = FindNode(definition.Node);
			if (node != null)
			{
				node.GetComponent<SpriteRenderer>().sprite = definition.Sprite;
			}
		}
	}

	private bool IsNodeUsed(Character character, string nodeName)
	{
		for (int i = 0; i < character.Definitions.Length; ++i)
		{
			if (character.Definitions[i].Node == nodeName)
			{
				return true;
			}
		}
		return false;
	}

	private Transform FindNode(string nodeName)
	{
		for (int i = 0; i < Nodes.Length; ++i)
		{
			if (Nodes[i].name == nodeName)
			{
				return Nodes[i];
			}
		}
		return null;
	}
}
