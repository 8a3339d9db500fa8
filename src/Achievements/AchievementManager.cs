/*
 * Counts squashed creatures. Instance searches the scene for an AchievementManager on first use
 * and caches it; while none is found, every access searches again.
 */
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

		private int m_creaturesSquashed;

		public void OnCreatureSquashed()
		{
			++m_creaturesSquashed;
		}
	}
}
