using UnityEngine;

namespace Achievements
{
	public class AchievementManager : MonoBehaviour
	{
		private static AchievementManager s_instance;

		public static AchievementManager Instance
		{
			get
			{
				if (s_instance == null)
				{
					s_instance = FindObjectOfType<AchievementManager>();
				}
				return s_instance;
			}
		}

		public int CreaturesSquashed { get; private set; }

		public void OnCreatureSquashed()
		{
			++CreaturesSquashed;
		}
	}
}
