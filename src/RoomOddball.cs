using UnityEngine;

/// <summary>
/// Shows the room's resident character while the room is purchased, and keeps that character's
/// perks applied only while its rig exists.
/// </summary>
public class RoomOddball : MonoBehaviour
{
	private GameObject CharacterObject { get; set; }
	private Room Room { get; set; }

	// Use this for initialization
	private void Start ()
	{
		Room = GetComponentInParent<Room>();

		if (Room != null)
		{
			Room.RefreshCharacters += RefreshCharacters;
		}

		// Register with the manager in case it hasn't been loaded when we were created.
		OddballManager.Instance.OnOddballAdded += OnOddballAdded;
	}

	private void RefreshCharacters(bool isPurchased)
	{
		// The perks come off before the rig is destroyed, so AddPerks and RemovePerks stay paired
		// with CharacterObject.
		if (!isPurchased && CharacterObject != null)
		{
			Oddball oddball = OddballManager.Instance.GetOddballForRoom(Room);

			if (oddball != null && oddball.IsValid)
			{
				OddballManager.Instance.PerksManager.RemovePerks(oddball);
			}

			// We have a character active so remove it.
			Destroy(CharacterObject);
			CharacterObject = null;
		}
		// We don't have a character, but should.
		else if (isPurchased && CharacterObject == null && Room != null)
		{
			Oddball oddball = OddballManager.Instance.GetOddballForRoom(Room);
			CreateOddball(oddball);
		}
	}

	private void OnOddballAdded(Oddball addedOddball)
	{
		// Handles an oddball that arrives after this room has refreshed. The equality check
		// ignores oddballs added for other rooms.
		if (Room != null && Room.Controller.IsPurchased && CharacterObject == null)
		{
			Oddball oddball = OddballManager.Instance.GetOddballForRoom(Room);
			if (oddball != null && oddball == addedOddball)
			{
				CreateOddball(oddball);
			}
		}
	}

	private void CreateOddball(Oddball oddball)
	{
		// A missing or invalid oddball leaves CharacterObject null, so a later refresh or add can
		// try again.
		if (oddball != null && oddball.IsValid)
		{
			OddballManager.Instance.PerksManager.AddPerks(oddball);

			Character character = oddball.Data.Resource;

			// Setup our Character object
			GameObject prefab = Resources.Load<GameObject>(CharacterBuilder.OddballRigAsset);
			GameObject instance = Instantiate<GameObject>(prefab);
			instance.transform.SetParent(transform, false);

			// Keep track of the rig based on the previous code layout.
			CharacterObject = instance;

			// Handle building the character rig.
			CharacterAnimation animation = instance.GetComponent<CharacterAnimation>();
			if (character.Animation != null)
			{
				animation.DefaultClip = character.Animation;
			}
			animation.Initialise(Room);
			animation.Play();

			CharacterAudio audio = instance.GetComponent<CharacterAudio>();
			audio.Character = character;

			CharacterBuilder builder = instance.GetComponent<CharacterBuilder>();
			builder.CullUnusedNodes(character);
			builder.Build(character, CharacterEvolutionMappings.EvoState.Normal);

			// Setup our sorting since characters at the top of the plot can't be clicked due to the floor sprite being directly above them.
			foreach (SpriteRenderer renderer in builder.GetComponentsInChildren<SpriteRenderer>())
			{
				// Each sibling index gets its own band of 100 sorting orders. For example, index 3
				// adds 300, so later rooms draw above earlier ones.
				renderer.sortingOrder += transform.GetSiblingIndex() * 100;
			}
        }
    }
}
