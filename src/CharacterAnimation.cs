using UnityEngine;

/// <summary>
/// Plays the rig's clip on the rig's Animation component.
/// </summary>
[RequireComponent(typeof(Animation))]
public class CharacterAnimation : MonoBehaviour
{
	public AnimationClip DefaultClip;

	public Room Room { get; private set; }

	public void Initialise(Room room)
	{
		Room = room;
	}

	public void Play()
	{
		Animation animation = GetComponent<Animation>();
		if (animation.GetClip(DefaultClip.name) == null)
		{
			animation.AddClip(DefaultClip, DefaultClip.name);
		}
		animation.Play(DefaultClip.name);
	}
}
