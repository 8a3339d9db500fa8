using UnityEngine;

/// <summary>
/// One casino: the rooms are the LevelupObjectControllers below it.
/// </summary>
public class CasinoController : MonoBehaviour
{
	public LevelupObjectController[] Rooms
	{
		get { return GetComponentsInChildren<LevelupObjectController>(true); }
	}

	public bool HasPurchasedRoom
	{
		get
		{
			LevelupObjectController[] rooms = Rooms;
			for (int i = 0; i < rooms.Length; ++i)
			{
				if (rooms[i].IsPurchased)
				{
					return true;
				}
			}
			return false;
		}
	}
}
