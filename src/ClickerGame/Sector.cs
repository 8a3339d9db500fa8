using UnityEngine;

namespace ClickerGame
{
	/// <summary>
	/// One area of rooms: its index and where presents, drones and their particles are placed.
	/// </summary>
	public class Sector : MonoBehaviour
	{
		public int SectorIndex;
		public Transform PresentLocator;
		public Transform IviLocator;
		public Transform PresentParticlesContainer;
	}
}
